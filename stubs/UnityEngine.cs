// Stand-in for the Unity engine (not the engine itself): only the types and members the game's scripts call, with the
// engine behaviour they rely on. Engine.Frame plays one frame, a step the engine has no API for; the host calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace DG.Tweening { }

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // Unity's equality: == only
    public class Object
    {
        public string name;
        internal bool destroyed;

        public override string ToString() => name;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static Object Instantiate(Object original) =>
            Instantiate(original, ((GameObject)original).transform.position, ((GameObject)original).transform.rotation);

        /// <summary>
        /// Unlike Unity, only a GameObject can be copied here (a Component argument throws), its
        /// children are not copied, and each component is a shallow MemberwiseClone.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.SetActive(false);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in source.components.Skip(1))
                copy.Add((Component)component.MemberwiseClone());
            copy.SetActive(true);
            return copy;
        }

        /// <summary>
        /// Only a GameObject can be destroyed here: the queued entry is later cast to one, so a
        /// component throws, whereas Unity also destroys a single component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add((obj, Time.time + t));

        public static void DestroyImmediate(Object obj) => Engine.Remove((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool inScene;
        internal bool kept;
        private bool active = true;
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name) : this(name, true) { }

        // A prefab asset (inScene false) is in no scene: never found, woken or updated.
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (inScene) Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy =>
            active && inScene && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Deactivating sends no OnDisable here and leaves coroutines running, unlike Unity, which
        /// calls OnDisable and stops them.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Wake();
        }

        private void Wake()
        {
            foreach (var component in components.ToList()) component.Wake();
            foreach (var child in transform.children.ToList())
                if (child.gameObject.activeSelf) child.gameObject.Wake();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy) component.Wake();
            return component;
        }

        /// <summary>
        /// Matches the exact name only; Unity also reads a name containing '/' as a path.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>
        /// A method that no component has is silently skipped here; Unity's SendMessage with this
        /// overload logs an error for a missing receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var component in components.ToList()) component.Send(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        private bool awoken;

        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Wake()
        {
            if (!awoken) { awoken = true; Send("Awake"); }
            if (!destroyed) Send("OnEnable");
        }

        internal void Send(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public Transform root => parent == null ? this : parent.root;

        /// <summary>
        /// Only direct children by exact name; Unity's Find also follows 'a/b' paths.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            coroutine.Step();
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private int frame;
        private float time;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal bool Due => Engine.frame > frame && Time.time >= time;

        // Runs to the next yield: null waits a frame, WaitForSeconds that long in scaled time.
        internal void Step()
        {
            if (owner.destroyed || !routine.MoveNext()) return;
            frame = Engine.frame;
            // Any other yielded value, a nested IEnumerator or Coroutine included, waits one frame
            // here, whereas Unity waits for a nested coroutine to finish.
            time = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            Engine.coroutines.Add(this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static int frame;

        internal static IEnumerable<T> Live<T>() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();

        /// <summary>One frame of the given real length: Start, Update, due coroutines, due Destroy calls.</summary>
        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            var behaviours = Live<MonoBehaviour>();
            foreach (var b in behaviours.Where(b => !b.started)) if (!b.destroyed) { b.started = true; b.Send("Start"); }
            foreach (var b in behaviours) if (!b.destroyed) b.Send("Update");
            foreach (var c in coroutines.Where(c => c.Due).ToList()) { coroutines.Remove(c); c.Step(); }
            foreach (var d in destroys.Where(d => Time.time >= d.at).ToList()) { destroys.Remove(d); Object.DestroyImmediate(d.obj); }
        }

        /// <summary>Destroys every object, kept ones too, and starts time again.</summary>
        public static void Reset()
        {
            foreach (var o in objects.ToList()) Remove(o);
            coroutines.Clear();
            destroys.Clear();
            Time.time = 0f;
            Time.timeScale = 1f;
            SceneManager.active = default;
        }

        internal static void Remove(GameObject o)
        {
            o.destroyed = true;
            objects.Remove(o);
            foreach (var component in o.components) component.destroyed = true;
            foreach (var child in o.transform.children.ToList()) Remove(child.gameObject);
        }
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1f;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this process; Unity writes PlayerPrefs to disk.
        /// </summary>
        private static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    /// <summary>Reads Resources/ beside the build: .txt files as TextAssets, .prefab placeholders as GameObjects.</summary>
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            var asset = Load(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static Object Load(string path)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".txt")) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".txt") };
            if (!File.Exists(file + ".prefab")) return null;
            var prefab = new GameObject(Path.GetFileName(path), false);
            foreach (var line in File.ReadLines(file + ".prefab").Select(l => l.Split(':', 2)).Where(l => l.Length == 2))
            {
                var value = line[1].Trim();
                if (line[0] == "m_TagString") prefab.tag = value;
                if (line[0] == "m_Component")
                    prefab.Add((Component)Activator.CreateInstance(typeof(Object).Assembly.GetTypes().First(t => t.Name == value)));
            }
            return prefab;
        }
    }

    public static class Physics
    {
        /// <summary>Each active Collider is flat ground at its transform's height.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float nearest = float.PositiveInfinity;
            foreach (var collider in Engine.Live<Collider>())
            {
                float distance = (collider.transform.position.y - origin.y) / direction.y;
                if (distance >= 0f && distance <= maxDistance && distance < nearest)
                {
                    nearest = distance;
                    hitInfo.point = origin + direction * distance;
                }
            }
            return nearest <= maxDistance;
        }
    }

    public struct RaycastHit { public Vector3 point; }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => default;
        public static Vector3 up => new Vector3(0f, 1f, 0f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1f };
    }

    public class Collider : Component { }

    public class TextAsset : Object
    {
        public string text;
        public override string ToString() => text;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    /// <summary>Blank placeholder: no art.</summary>
    public class Sprite : Object { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public enum TextAnchor { UpperCenter }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen { public static int sleepTimeout; }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        internal static Scene active;

        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => active;

        /// <summary>Destroys the scene's objects but those kept by DontDestroyOnLoad; the named scene becomes the active one.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (var o in Engine.objects.Where(o => !o.kept && o.transform.parent == null).ToList()) Engine.Remove(o);
            var previous = active;
            active = new Scene { name = sceneName };
            activeSceneChanged?.Invoke(previous, active);
        }
    }
}
