// Stand-in for the Unity engine (namespaces UnityEngine and UnityEngine.UI), which does not run
// here: only what the game's scripts call, plus Host, through which a host program builds scenes
// and runs frames as Unity's player would. No rendering, physics, sound or input devices.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal bool keepOnLoad;

        /// <summary>
        /// False for a missing or destroyed object, as in Unity.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return obj is not null && !obj.destroyed;
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Host.objects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }

        public static void DestroyImmediate(GameObject obj)
        {
            Host.Destroy(obj);
        }

        public static void DontDestroyOnLoad(GameObject obj)
        {
            obj.keepOnLoad = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string name;
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        /// <summary>
        /// A new MonoBehaviour gets Awake, OnEnable and Start in the next frame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Host.born.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Calls the named method, private ones too, on each component of an active object.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeSelf || destroyed)
                return;
            foreach (Component component in components.ToList())
                component.Call(methodName, value, out _);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Host.objects.FirstOrDefault(g => g.activeSelf && g.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Calls a method of this component by name, passing value where the method takes one.
        /// </summary>
        internal bool Call(string methodName, object value, out object result)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object[] args = method?.GetParameters().Length == 1 ? new[] { value } : null;
            result = method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            return method != null;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class Collider : Component
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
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

    public class MonoBehaviour : Component
    {
        internal bool enabledCalled;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Host.timers.Add(new Host.Timer { owner = this, invoke = methodName, due = Time.time + time });
        }

        public void CancelInvoke(string methodName)
        {
            Host.timers.RemoveAll(t => t.owner == this && t.invoke == methodName);
        }

        /// <summary>
        /// Runs the named coroutine up to its first yield, then on in later frames.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            Call(methodName, null, out object routine);
            Host.Step(this, (IEnumerator)routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum SendMessageOptions
    {
        DontRequireReceiver
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => default;
    }

    public record struct Quaternion(float x, float y, float z, float w);

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        // Scaled time since the world was cleared; Invoke and WaitForSeconds count it.
        internal static double time;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Host.keys.Contains(key);
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Keeps its values in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; private set; } = "";

        /// <summary>
        /// Unloads every object not given to DontDestroyOnLoad, then has the host build the scene.
        /// </summary>
        public static void LoadLevel(string name)
        {
            foreach (GameObject obj in Host.objects.Where(g => !g.keepOnLoad).ToList())
                Host.Destroy(obj);
            loadedLevelName = name;
            Host.sceneBuilder?.Invoke(name);
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL " + url);
        }
    }

    /// <summary>
    /// The host's side of the engine: the world of objects, and the frames that Unity's player runs.
    /// </summary>
    public static class Host
    {
        internal class Timer
        {
            public MonoBehaviour owner;
            public string invoke;
            public IEnumerator routine;
            public double due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> born = new List<MonoBehaviour>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>
        /// Builds the named scene; set by the host program, called by Application.LoadLevel.
        /// </summary>
        public static Action<string> sceneBuilder;

        /// <summary>
        /// One frame of the given length with these keys pressed: Awake, OnEnable and Start for the
        /// components added since the last frame, Update on active behaviours, then the Invokes and
        /// coroutines that are due.
        /// </summary>
        public static void Frame(float seconds, params KeyCode[] pressed)
        {
            keys.Clear();
            keys.UnionWith(pressed);
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;

            List<MonoBehaviour> fresh = born;
            born = new List<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in fresh)
                if (behaviour)
                    behaviour.Call("Awake", null, out _);
            foreach (MonoBehaviour behaviour in fresh.Where(b => b))
            {
                behaviour.Call("OnEnable", null, out _);
                behaviour.enabledCalled = true;
            }
            foreach (MonoBehaviour behaviour in fresh.Where(b => b))
            {
                behaviour.Call("Start", null, out _);
                behaviour.started = true;
            }

            foreach (MonoBehaviour behaviour in objects.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.started).ToList())
                if (behaviour && behaviour.gameObject.activeSelf)
                    behaviour.Call("Update", null, out _);

            foreach (Timer timer in timers.Where(t => t.due <= Time.time).ToList())
            {
                if (!timers.Remove(timer))
                    continue;
                if (timer.invoke != null)
                    timer.owner.Call(timer.invoke, null, out _);
                else
                    Step(timer.owner, timer.routine);
            }
            keys.Clear();
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                double wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                timers.Add(new Timer { owner = owner, routine = routine, due = Time.time + wait });
            }
        }

        internal static void Destroy(GameObject obj)
        {
            obj.destroyed = true;
            objects.Remove(obj);
            timers.RemoveAll(t => t.owner.gameObject == obj);
            foreach (Component component in obj.components)
            {
                component.destroyed = true;
                if (component is MonoBehaviour behaviour && behaviour.enabledCalled)
                    behaviour.Call("OnDisable", null, out _);
            }
        }

        /// <summary>
        /// Destroys every object and resets time, keys, prefs and the audio pause, for a new run.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject obj in objects.ToList())
                Destroy(obj);
            born.Clear();
            timers.Clear();
            PlayerPrefs.values.Clear();
            Time.timeScale = 1;
            Time.time = 0;
            AudioListener.pause = false;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
