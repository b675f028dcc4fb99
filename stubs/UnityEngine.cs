// Stand-in for the Unity engine (namespace UnityEngine), which is not to be had here: only the members
// that the game's scripts call, doing the engine's work in plain form, and Engine, the engine's own part
// that the host calls to run frames. Nothing is rendered and no sound is played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj)
        {
            return (object)obj != null && !obj.destroyed;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.components.Clear();
            foreach (Component component in source.components)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.SetActive(source.activeSelf);
            return copy as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform transform = (copy as GameObject).transform;
            transform.position = position;
            transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            Engine.scene.Remove(gameObject);
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
            }
            obj.destroyed = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }
    }

    /// <summary>
    /// A new GameObject joins the open scene, with a Transform; an asset that Resources.Load makes
    /// stays out of it.
    /// </summary>
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            AddComponent<Transform>();
            if (inScene)
            {
                Engine.scene.Add(this);
            }
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return GetComponent<Transform>(); } }
        public bool activeSelf { get { return active; } }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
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
        public Quaternion rotation;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the behaviour's IEnumerator method of that name to its first yield.</summary>
        public void StartCoroutine(string methodName)
        {
            Engine.Run((IEnumerator)Engine.Call(this, methodName));
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color black { get { return new Color { a = 1 }; } }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get { return Engine.frameLength * timeScale; } }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out object value) ? value as string ?? "" : "";
        }

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out object value) && value is int number ? number : 0;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Finds a file of that name in the Resources folder of the build output, and gives it as an
        /// asset: a GameObject that is not in the scene.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            bool found = Directory.Exists(folder) && Directory.GetFiles(folder, path + ".*").Length > 0;
            return found && systemTypeInstance == typeof(GameObject) ? Engine.Prefab(path) : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Mathf
    {
        public static float Floor(float f)
        {
            return (float)Math.Floor(f);
        }

        public static float Round(float f)
        {
            return (float)Math.Round(f);
        }
    }

    public static class Application
    {
        /// <summary>The index of the open scene, set by the host that built it.</summary>
        public static int loadedLevel;
        /// <summary>The scene that LoadLevel asked for, by name or index, for the host to build.</summary>
        public static string levelToLoad;

        public static void LoadLevel(int index)
        {
            LoadLevel(index.ToString());
        }

        public static void LoadLevel(string name)
        {
            Engine.Unload();
            levelToLoad = name;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open URL: " + url);
        }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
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

    public class AudioListener : Behaviour
    {
    }

    /// <summary>
    /// The engine's own part: the open scene and its frames, each of a fixed 0.02 s.
    /// </summary>
    public static class Engine
    {
        public const float frameLength = 0.02f;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        /// <summary>
        /// Awake for each behaviour not yet awake, Start before a behaviour's first Update, Update on
        /// each enabled behaviour of an active GameObject, then the coroutines started before this
        /// frame.
        /// </summary>
        public static void Frame()
        {
            IEnumerator[] due = coroutines.ToArray();
            foreach (MonoBehaviour behaviour in Behaviours().Where(awoken.Add))
            {
                Call(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.enabled && started.Add(b)))
            {
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.enabled))
            {
                Call(behaviour, "Update");
            }
            foreach (IEnumerator routine in due)
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                if ((wait == null || (wait.seconds -= Time.deltaTime) <= 0) && !routine.MoveNext())
                {
                    coroutines.Remove(routine);
                }
            }
        }

        /// <summary>A GameObject that stays out of the scene, as an asset or a prefab does.</summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        /// <summary>Ends the open scene: its objects and coroutines go.</summary>
        public static void Unload()
        {
            foreach (GameObject gameObject in scene.ToArray())
            {
                Object.Destroy(gameObject);
            }
            awoken.Clear();
            started.Clear();
            coroutines.Clear();
        }

        /// <summary>Runs a coroutine to its first yield at once, the rest after each frame's Updates.</summary>
        public static void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add(routine);
            }
        }

        internal static object Call(MonoBehaviour behaviour, string method)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return info == null ? null : info.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }
    }
}
