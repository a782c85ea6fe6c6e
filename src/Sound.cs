/*
 * Holds the level's music source. On start it applies the stored mute and volume, and NeighborAI
 * switches between the main and catch clips through the two Play methods.
 */
using UnityEngine;

public class Sound: MonoBehaviour
{
    public AudioSource m_AudioSource;
    public AudioClip mainMusic;
    public AudioClip catchMusic;

    void Start()
    {
        m_AudioSource = GetComponent<AudioSource>();

        // Settings apply only when "First" is nonzero, i.e. after the menu has run once; mute
        // zeroes the global AudioListener, not just this source.
        if(PlayerPrefs.GetInt("First")!=0)
        {
            if (PlayerPrefs.GetInt("Mute") == 1)
            {
                AudioListener.volume = 0;
            }
            else
            {
                m_AudioSource.volume = PlayerPrefs.GetFloat("Music");
            }
        }
    }

    void Update()
    {
      
    }

    public void PlayMusicSound()
    {
        m_AudioSource.clip = mainMusic;
        // NeighborAI calls these every frame; the isPlaying check keeps the clip from restarting
        // on each call.
        if (!m_AudioSource.isPlaying) m_AudioSource.Play();
    }

    public void PlayCatchSound()
    {
        m_AudioSource.clip = catchMusic;
        if (!m_AudioSource.isPlaying) m_AudioSource.Play();  
    }
}
