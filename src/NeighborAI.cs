/*
 * Moves an enemy on a NavMesh. It patrols the waypoints, pausing 3 seconds at each, and chases the
 * object tagged "Player" once a ray toward them hits them within seeDistance at an angle under 160
 * degrees. Spotting opens a 13-second catching window: the enemy chases at speed 4 even without
 * line of sight, and the player's Sound component switches to catch music. Coming within
 * attackDistance calls GameOver unless the game is already lost or won. Step sounds play whenever
 * the agent moves.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Characters.FirstPerson;

public class NeighborAI:MonoBehaviour
{
    private AudioSource soundSourse;
    public AudioClip stepSound;
    public AudioClip screamSound;
    private Sound soundControl;
    private FirstPersonController player;
    private NavMeshAgent nav;
    private Transform target;
    private Animator anim;
    public GameObject[] waypoints;
    /// <summary>
    /// True for 13 seconds after spotting; it blocks new StartCatch coroutines and keeps the chase
    /// going without sight.
    /// </summary>
    private bool isCatching;
    /// <summary>
    /// Index into waypoints; it wraps to 0 after the last one.
    /// </summary>
    private int currentWP = 0;
    private bool inAttack = false;
    /// <summary>
    /// True during the 3-second StayTime pause; it stops waypoint advancing and new patrol
    /// destinations.
    /// </summary>
    private bool Stay;
    public float seeDistance = 10;  
    public float attackDistance = 0.5f;

    void Awake()
    {

    }

    void Start()
    {
        soundSourse = GetComponent<AudioSource>();
        // Start finds the player by tag three times, so exactly one object must carry "Player"
        // with these components, otherwise Update hits a NullReferenceException.
        player = GameObject.FindWithTag("Player").GetComponent<FirstPersonController>();
        target = GameObject.FindWithTag("Player").transform;
        soundControl = GameObject.FindWithTag("Player").GetComponentInChildren<Sound>();
        nav = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        // The step clip is started only when the source is idle, so it is not restarted every
        // frame.
        if (Mathf.Abs(nav.velocity.magnitude) > 0.2 && !soundSourse.isPlaying)
        {
            soundSourse.clip = stepSound;
            soundSourse.Play();
        }

        if (!inAttack && waypoints.Length > 0)
        {
            // Within 1.2 units the enemy advances to the next waypoint and then pauses; the Stay
            // check keeps it from advancing again while waiting.
            if (Vector3.Distance(waypoints[currentWP].transform.position, transform.position) < 1.2f && !Stay)
            {
                currentWP++;
                if (currentWP >= waypoints.Length)
                {
                    currentWP = 0;
                }
                anim.SetFloat("WalkSpeed", 0);
                StartCoroutine(StayTime());
            }
            if (!Stay)
            {
                nav.SetDestination(waypoints[currentWP].transform.position);
                anim.SetFloat("WalkSpeed", nav.velocity.magnitude);
            }
        }

        //--- CATCHING PLAYER ---
        Vector3 direction = target.position - this.transform.position;
        
        // Vector3.Angle returns 0 to 180, so under 160 excludes only a cone directly behind the
        // enemy.
        float angle = Vector3.Angle(direction, this.transform.forward);
        
        // The ray starts one unit above the pivot. The player counts as seen only when the first
        // thing hit within seeDistance is their transform; if nothing is hit, neither branch below
        // runs.
        Ray forwardLook = new Ray(transform.position + Vector3.up, direction);
        Debug.DrawRay(transform.position + Vector3.up, direction, Color.red);
        RaycastHit hit;
        if (Physics.Raycast(forwardLook, out hit, seeDistance))
        {
            // This runs on the spotting frame only; later frames fall to the isCatching block,
            // because StartCatch sets isCatching before its first yield.
            if ((hit.transform == target) && !isCatching && angle < 160)
            {
                if (!isCatching)
                {
                    StartCoroutine(StartCatch());
                }
                
                {
                    inAttack = true;
                    Stay = false;
                    nav.SetDestination(target.position);
                    nav.speed = 5;
                    anim.SetFloat("WalkSpeed", nav.velocity.magnitude);
                    if (Vector3.Distance(transform.position, target.transform.position) < attackDistance)
                    {
                        // Once within attackDistance, stoppingDistance is raised to 3 and the game
                        // is ended.
                        nav.stoppingDistance = 3;
                        anim.SetFloat("WalkSpeed", 0);
                        if (!player.gameOver && !player.wonGame)
                        {
                            player.GameOver();
                        }
                    }

                }
            }
            else if (!isCatching)
            {
                // Something else blocks the ray and no catch is running: return to patrol speed
                // and the main music.
                nav.speed = 2f;
                inAttack = false;
                soundControl.PlayMusicSound();
            }
        }

            // This runs every frame of the 13-second window, including the spotting frame, so
            // speed ends at 4 rather than 5 on that frame.
            if (isCatching)
            {
                if (!player.wonGame)
                {
                    soundControl.PlayCatchSound();
                }

                {
                    inAttack = true;
                    Stay = false;
                    nav.SetDestination(target.position);
                    nav.speed = 4;
                    anim.SetFloat("WalkSpeed", nav.velocity.magnitude);
                    if (Vector3.Distance(transform.position, target.transform.position) < attackDistance)
                    {
                        nav.stoppingDistance = 3;
                        anim.SetFloat("WalkSpeed", 0);
                        if (!player.gameOver && !player.wonGame)
                        {
                            player.GameOver();
                        }
                    }
                }
            }
    }

    /// <summary>
    /// The catching window: isCatching is true for 13 seconds, then the enemy can fall back to
    /// patrol.
    /// </summary>
    IEnumerator StartCatch()
    {
        isCatching = true;
        yield return new WaitForSeconds(13f);
        isCatching = false;
    }

    /// <summary>
    /// A patrol pause: Stay blocks waypoint steering for 3 seconds.
    /// </summary>
    IEnumerator StayTime()
    {
        Stay = true;
        yield return new WaitForSeconds(3f);
        Stay = false;
    }
}
