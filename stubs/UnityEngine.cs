// Stand-in for the Unity engine: only the members that src/ calls, plus the host's part (Host: scenes,
// frames, clock). Not Unity: no rendering, no navmesh, no sound output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's part: the objects of the loaded scene, the frame loop and its clock.
    /// </summary>
    public static class Host
    {
        public const float deltaTime = 0.05f;
        public static float time;
        public static bool quit;
        // Set by the program that plays Unity's part: builds the scene of that name.
        public static Action<string> BuildScene;
        public static readonly List<GameObject> scene = new List<GameObject>();
        internal static string nextScene;
        static readonly List<(float at, IEnumerator routine)> waiting = new List<(float, IEnumerator)>();

        internal static List<T> Active<T>()
        {
            return scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        /// <summary>
        /// One frame: a pending scene load, then Start for new behaviours, Update, the agents' moves,
        /// due coroutines and invokes, LateUpdate.
        /// </summary>
        public static void Frame()
        {
            if (nextScene != null)
            {
                scene.Clear();
                waiting.Clear();
                string name = nextScene;
                nextScene = null;
                BuildScene(name);
            }
            time += deltaTime;
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            Active<MonoBehaviour>().ForEach(b => Call(b, "Update"));
            Active<AI.NavMeshAgent>().ForEach(a => a.Move(deltaTime));
            foreach (var due in waiting.Where(w => w.at <= time).ToList())
            {
                waiting.Remove(due);
                Run(due.routine);
            }
            Active<MonoBehaviour>().ForEach(b => Call(b, "LateUpdate"));
        }

        internal static void Call(object target, string method)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
        }

        // Runs a coroutine to its next yield and schedules the rest.
        internal static void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Wait(routine, (routine.Current as WaitForSeconds)?.seconds ?? 0);
            }
        }

        internal static void Wait(IEnumerator routine, float seconds)
        {
            waiting.Add((time + seconds, routine));
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 up = new Vector3(0, 1, 0);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static float Angle(Vector3 from, Vector3 to)
        {
            float lengths = from.magnitude * to.magnitude;
            if (lengths < 1e-10f)
            {
                return 0;
            }
            float cos = (from.x * to.x + from.y * to.y + from.z * to.z) / lengths;
            return (float)(Math.Acos(Math.Clamp(cos, -1, 1)) * 180 / Math.PI);
        }

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color red => new Color { r = 1, a = 1 };
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Debug
    {
        /// <summary>
        /// Draws nothing here; in Unity it draws a line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest box collider that the ray meets within maxDistance; one it starts inside is not met.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            foreach (BoxCollider box in Host.Active<BoxCollider>())
            {
                Vector3 center = box.transform.position + box.center;
                float[] middle = { center.x, center.y, center.z };
                float[] half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float low = middle[i] - half[i] - origin[i], high = middle[i] + half[i] - origin[i];
                    if (Math.Abs(direction[i]) < 1e-6f)
                    {
                        if (low > 0 || high < 0)
                        {
                            exit = float.NegativeInfinity;
                        }
                        continue;
                    }
                    float a = low / direction[i], b = high / direction[i];
                    enter = Math.Max(enter, Math.Min(a, b));
                    exit = Math.Min(exit, Math.Max(a, b));
                }
                if (enter >= 0 && enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo.transform = box.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.scene.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // The stand-in's objects have no children: the object's own component.
        public T GetComponentInChildren<T>() => GetComponent<T>();

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Host.scene.FirstOrDefault(o => o.activeSelf && o.tag == tag);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        /// <summary>
        /// A plain field, unlike Unity, where forward is derived from the rotation.
        /// </summary>
        public Vector3 forward = new Vector3(0, 0, 1);
    }

    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            // Returns nothing, where Unity returns a Coroutine.
            Host.Run(routine);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.Wait(Repeat(methodName, repeatRate), time);
        }

        IEnumerator Repeat(string methodName, float repeatRate)
        {
            while (true)
            {
                Host.Call(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Stand-in asset: a named clip of a length in seconds.
    public class AudioClip
    {
        public readonly string name;
        public readonly float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Component
    {
        public float volume = 1;
        AudioClip current;
        bool playing;
        float startedAt;

        // Assigning a different clip stops the source, as in Unity.
        public AudioClip clip
        {
            get => current;
            set
            {
                playing &= value == current;
                current = value;
            }
        }

        /// <summary>
        /// A clip plays once: isPlaying turns false after clip.length seconds of host time. There
        /// is no loop setting like Unity's.
        /// </summary>
        public bool isPlaying => playing && current != null && Host.time - startedAt < current.length;

        public void Play()
        {
            playing = true;
            startedAt = Host.time;
        }
    }

    public static class AudioListener
    {
        /// <summary>
        /// Scales no sound here, unlike Unity's global listener volume.
        /// </summary>
        public static float volume = 1;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;
    }

    public class Font
    {
        public readonly string name;

        public Font(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Int and float settings, saved as key=value lines in PlayerPrefs.txt in the working directory.
    /// </summary>
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";
        static readonly Dictionary<string, string> values = File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key) => values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : 0;

        public static float GetFloat(string key) => values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        static void Set(string key, string value)
        {
            if (values.TryGetValue(key, out string old) && old == value)
            {
                return;
            }
            values[key] = value;
            // Writes the file on every change, where Unity writes on PlayerPrefs.Save or on quit.
            Save();
        }

        static void Save() => File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("Opening " + url);

        public static void Quit()
        {
            Console.WriteLine("Quitting");
            Host.quit = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Ends the current scene at the next frame, where the host builds the named one.
        public static void LoadScene(string sceneName)
        {
            Console.WriteLine("Loading scene " + sceneName);
            Host.nextScene = sceneName;
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Moves straight toward its destination each frame (no navmesh, no obstacles).
    /// </summary>
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public Vector3 velocity { get; private set; }
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal void Move(float deltaTime)
        {
            velocity = new Vector3();
            if (destination == null)
            {
                return;
            }
            Vector3 way = destination.Value - transform.position;
            // The agent has no acceleration or turning: velocity jumps to full speed at once,
            // unlike Unity's agent. It stops stoppingDistance short of the target.
            float step = Math.Min(speed * deltaTime, way.magnitude - stoppingDistance);
            if (step <= 0)
            {
                return;
            }
            transform.forward = way.normalized;
            velocity = transform.forward * (step / deltaTime);
            transform.position += transform.forward * step;
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        // The player's press: listeners run only while the button is interactable.
        public void Press()
        {
            if (interactable)
            {
                onClick.Invoke();
            }
        }

        public class ButtonClickedEvent
        {
            Action listeners;

            public void AddListener(Action call) => listeners += call;

            public void Invoke() => listeners?.Invoke();
        }
    }

    public class Slider : Component
    {
        float current;

        public float value
        {
            get => current;
            // The range is fixed at 0 to 1, and no onValueChanged event fires, unlike Unity's
            // Slider.
            set => current = Math.Clamp(value, 0, 1);
        }
    }

    public class Toggle : Component
    {
        /// <summary>
        /// A plain field: setting it fires no onValueChanged, unlike Unity's Toggle.
        /// </summary>
        public bool isOn;
    }

    public class Text : Component
    {
        public string text;
        public Font font;
    }
}

namespace UnityEngine.Advertisements
{
}
