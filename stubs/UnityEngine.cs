// Stand-in for the Unity engine, which is not here: only the members the game's scripts call, and
// just enough engine to run them (objects, frame loop, boxes, UI, audio, input, prefs, scenes).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static void Destroy(Object o)
        {
            // Destruction is immediate here, unlike Unity, which destroys the object at the end of
            // the current frame.
            o.destroyed = true;
            if (o is not GameObject g) return;
            Engine.Objects.Remove(g);
            g.components.ForEach(c => c.destroyed = true);
            g.transform.children.ToList().ForEach(t => Destroy(t.gameObject));
        }

        // Copies the object with its components and children.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Scripts copied from a prefab get Awake only at the next Step, while Unity calls
            // Awake during Instantiate.
            var copy = Copy(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject g, Transform parent)
        {
            var copy = new GameObject(g.name + "(Clone)") { tag = g.tag, activeSelf = g.activeSelf };
            copy.transform.position = g.transform.position;
            copy.transform.rotation = g.transform.rotation;
            copy.transform.parent = parent;
            foreach (var c in g.components.Skip(1))
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            g.transform.children.ForEach(t => Copy(t.gameObject, copy.transform));
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly List<Component> components = new();
        public readonly Transform transform;

        // A new object belongs to the loaded scene (see Engine.Prefab for one that does not).
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// A tag no object carries gives an empty array, and any tag is accepted, while Unity
        /// throws for a tag not defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
        public static void print(object message) => Debug.Log(message);
    }

    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) => this.type = type;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new();

        // Children keep their own world position: they do not follow their parent.
        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }
        public Transform GetChild(int index) => children[index];
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    // The frame loop: the host registers the scenes (SceneManager.scenes), loads one and steps it.
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new();
        public static bool quit;

        // Takes an object out of the scene so it serves only as a prefab for Instantiate.
        public static GameObject Prefab(GameObject g)
        {
            Objects.Remove(g);
            return g;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !quit; i++) Step();
        }

        public static void Step()
        {
            var scripts = Live<Behaviour>();
            foreach (var b in scripts.Where(b => !b.awoken)) { b.awoken = true; Send(b, "Awake"); }
            foreach (var b in scripts.Where(b => b.enabled && !b.started)) { b.started = true; Send(b, "Start"); }
            foreach (var b in scripts.Where(b => b.enabled)) Send(b, "FixedUpdate");
            Physics.Simulate();
            foreach (var b in scripts.Where(b => b.enabled)) Send(b, "Update");
            Time.time += Time.deltaTime;
            foreach (var i in invokes.Where(i => i.time < Time.time + Time.deltaTime / 2).ToList())
            {
                invokes.Remove(i);
                Send(i.target, i.method);
            }
        }

        internal static List<T> Live<T>() => Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();

        // Calls a script's method by name, private or public; an exception is logged and play goes on.
        public static void Send(Component c, string method, params object[] args)
        {
            if (!c) return;
            try { c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
        }

        internal static void Message(GameObject g, string method, object arg) => g.components.ToList().ForEach(c => Send(c, method, arg));

        internal static void Load(int index)
        {
            Objects.ToList().ForEach(Object.Destroy);
            invokes.Clear();
            Application.loadedLevel = index;
            Debug.Log("Loading scene " + index);
            SceneManager.scenes[index]();
        }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is a fixed 0.02 here, while Unity measures it anew each frame.
        /// </summary>
        public static float time, deltaTime = 0.02f;
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;
    }

    public static class Random
    {
        static readonly System.Random random = new();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode { A, D, E, Q, S, W }

    public class Gyroscope
    {
        public bool enabled;
        public Vector3 rotationRateUnbiased;
    }

    // The host holds keys down and sets the gyro's rate.
    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new();
        public static readonly Gyroscope gyro = new();
        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        public static readonly Dictionary<string, int> ints = new();
        public static int GetInt(string key) => ints.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Application
    {
        public static int loadedLevel;
        /// <summary>
        /// Loads at once and returns nothing, unlike Unity, which returns an AsyncOperation and
        /// loads in the background.
        /// </summary>
        public static void LoadLevelAsync(int index) => Engine.Load(index);
        /// <summary>
        /// Only logs the address, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.quit = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly List<Action> scenes = new();
        /// <summary>
        /// The scene is replaced inside this call, while Unity's LoadScene completes the load in
        /// the next frame.
        /// </summary>
        public static void LoadScene(int index) => Engine.Load(index);
    }
}
