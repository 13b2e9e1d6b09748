// Stand-in for the Unity engine: only the members the scripts call, plus PlayerLoop, the stand-in's own
// class that the start drives to load scenes and run frames. Unity itself is not rebuilt here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3 normalized
        {
            get
            {
                float length = (float)Math.Sqrt(x * x + y * y + z * z);
                // Only an exact zero length returns the vector unchanged, unlike Unity, which
                // returns a zero vector for any length below a small epsilon.
                return length == 0 ? this : new Vector3(x / length, y / length, z / length);
            }
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color blue { get { return new Color(0, 0, 1); } }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public static class Mathf
    {
        public static float Clamp01(float value)
        {
            return value < 0 ? 0 : value > 1 ? 1 : value;
        }

        public static float PingPong(float t, float length)
        {
            float rest = t % (length * 2);
            return length - Math.Abs(rest - length);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept only in memory for the run and only ints are stored, unlike Unity's
        /// PlayerPrefs, which keeps them between runs.
        /// </summary>
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(int index)
        {
            PlayerLoop.pendingScene = index;
        }

        public static void LoadLevelAsync(int index)
        {
            // The load happens at the end of the frame as with LoadLevel, unlike Unity, which
            // loads in the background over several frames.
            LoadLevel(index);
        }

        public static void Quit()
        {
            // Only sets the flag that Main and Wait check, unlike Unity's Quit, which ends the
            // player.
            PlayerLoop.quit = true;
        }

        public static void OpenURL(string url)
        {
            // Only prints the address, unlike Unity, which opens it in the browser.
            Console.WriteLine("Opening " + url);
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class Sprite
    {
        public string name;
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        bool active = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.Objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only sets the flag, unlike Unity, which also calls OnEnable or OnDisable on the
            // object's scripts.
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return PlayerLoop.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 forward = new Vector3(0, 0, 1);
        public Transform parent { get; private set; }
        List<Transform> children = new List<Transform>();

        public int childCount { get { return children.Count; } }

        public void SetParent(Transform newParent)
        {
            if (parent != null)
                parent.children.Remove(this);
            parent = newParent;
            if (parent != null)
                parent.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void LookAt(Vector3 worldPosition)
        {
            // Only sets forward, unlike Unity, which rotates the transform and derives forward
            // from that rotation.
            forward = (worldPosition - position).normalized;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.invokes.Add(new PlayerLoop.Pending { due = Time.time + time, script = this, method = methodName });
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Light : Component
    {
        public Color color;
    }

    public class Animator : Component
    {
        // The state last played; the stand-in's own, in place of Unity's state machine.
        public string state { get; private set; }

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    /// <summary>
    /// The stand-in's own frame loop, not Unity API: the scenes in build order, the objects of the loaded scene,
    /// pending Invokes, and the frames that call the scripts' Start and Update.
    /// </summary>
    public static class PlayerLoop
    {
        public const float Step = 0.1f;
        public static List<Action> Scenes = new List<Action>();
        public static List<GameObject> Objects = new List<GameObject>();
        public static bool quit;
        internal static int pendingScene = -1;
        internal static List<Pending> invokes = new List<Pending>();

        internal class Pending
        {
            public float due;
            public MonoBehaviour script;
            public string method;
        }

        /// <summary>
        /// Destroys the loaded scene's objects, calling OnDestroy of their started scripts, and drops pending
        /// Invokes, then builds the scene at that build index.
        /// </summary>
        public static void Load(int index)
        {
            foreach (MonoBehaviour script in Scripts().Where(s => s.started))
                Call(script, "OnDestroy");
            Objects.Clear();
            invokes.Clear();
            pendingScene = -1;
            Application.loadedLevel = index;
            Console.WriteLine("Scene " + index + " loaded");
            Scenes[index]();
        }

        public static void Frame()
        {
            bool starting = true;
            while (starting)
            {
                starting = false;
                foreach (MonoBehaviour script in Scripts().Where(s => !s.started && s.gameObject.activeInHierarchy))
                {
                    script.started = starting = true;
                    Call(script, "Start");
                }
            }
            foreach (MonoBehaviour script in Scripts().Where(s => s.started && s.gameObject.activeInHierarchy))
                Call(script, "Update");

            Time.time += Step * Time.timeScale;
            for (Pending next = NextDue(); next != null; next = NextDue())
            {
                invokes.Remove(next);
                Call(next.script, next.method);
            }
            if (pendingScene >= 0)
                Load(pendingScene);
        }

        static List<MonoBehaviour> Scripts()
        {
            return Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static Pending NextDue()
        {
            return invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).FirstOrDefault();
        }

        // An exception from a script goes to standard error and the frame goes on, as in Unity's console.
        static void Call(MonoBehaviour script, string methodName)
        {
            MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                if (method != null)
                    method.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool interactable = true;

        public Image image { get { return GetComponent<Image>(); } }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Application.LoadLevel(sceneBuildIndex);
        }
    }
}

// Only named in a using of GUIScripting; a namespace needs a type to be seen from another assembly.
namespace UnityEngine.Advertisements
{
    static class Advertisement
    {
    }
}
