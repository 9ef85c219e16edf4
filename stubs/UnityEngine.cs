// Stand-in for the Unity engine (not here, not rebuilt): the object model and the frame loop that the
// scripts of src/ run on. Only the members that the scripts, the host and the tests call, each doing
// its plain work. Engine, Input.Press/Mouse, PlayerPrefs.Use and SceneManager.buildList are the
// stand-in's own handles for the host and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original) => Engine.Clone(original);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Engine.Clone(original, g => { g.transform.position = position; g.transform.rotation = rotation; });

        public static void Destroy(Object obj, float t = 0f)
        {
            // With no delay the object and its children are torn down at once, so later code in
            // the same frame already sees it as null; Unity only marks the object and destroys it
            // after the current Update loop.
            if (t <= 0f) Engine.DestroyNow(obj);
            else Engine.doomed.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Any object is marked, whether it is a child or a root; Unity keeps only root
            // objects, or components on root objects, across scene loads.
            GameObject g = target as GameObject ?? ((Component)target).gameObject;
            g.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) => Engine.Active().FirstOrDefault(type.IsInstanceOfType);

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Active().OfType<T>().ToArray();
    }

    public class ScriptableObject : Object { }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal bool inScene = true, keep;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        // As in Unity, a destroyed object throws when asked for its parts.
        public T GetComponent<T>() => destroyed ? throw new MissingReferenceException("The object of type 'GameObject' has been destroyed") : components.OfType<T>().FirstOrDefault();

        public Component[] GetComponents() => components.ToArray();

        public T GetComponentInChildren<T>() => Tree(true).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

        // This object and its children below it; with activeOnly, only through active ones.
        internal IEnumerable<GameObject> Tree(bool activeOnly)
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
                if (!activeOnly || child.gameObject.activeSelf)
                    foreach (GameObject g in child.gameObject.Tree(activeOnly)) yield return g;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            if (!value && activeInHierarchy)
                foreach (GameObject g in Tree(true).ToList())
                    foreach (Component c in g.components.ToList()) Engine.Disable(c);
            activeSelf = value;
            if (value && activeInHierarchy)
                foreach (GameObject g in Tree(true).ToList())
                    foreach (Component c in g.components.ToList()) Engine.Wake(c);
        }

        /// <summary>
        /// The name is compared whole, so "Parent/Child" matches only an object with exactly that
        /// name; Unity's Find treats such a string as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        /// <summary>
        /// Any tag is accepted, and one that no object carries gives null; Unity throws for a tag
        /// that is not defined in its tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        internal bool awoken, started, enabledSent;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Copy()
        {
            Component c = (Component)MemberwiseClone();
            c.awoken = c.started = c.enabledSent = false;
            return c;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        /// <summary>
        /// This returns nothing, so the caller gets no handle to the running routine; Unity returns
        /// a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.routines.Add((this, routine));
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get => parentTransform == null ? null : parentTransform; set => SetParent(value, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        // A child's world position is its parent's plus its local one.
        public Vector3 position
        {
            // The parent's rotation and scale play no part in this, for reading or for setting; in
            // Unity a child's world position also turns with the parent's rotation and scales with
            // its scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }
    }

    /// <summary>The frame loop: messages, Invoke, coroutines, delayed Destroy and tweens.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly List<(Object target, float at)> doomed = new List<(Object, float)>();
        internal static bool building;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Lazy, so a search stops at its first find; the frame's passes take a snapshot.
        internal static IEnumerable<Component> Active() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components);

        /// <summary>Calls a script's message (Awake, Update, OnTriggerEnter...) if it has one; an
        /// exception is printed, and the frame goes on, as in Unity.</summary>
        internal static void Send(Object target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
                methods[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || target.destroyed) return;
            try { method.Invoke(target, method.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void SendAll(GameObject g, string message, object arg)
        {
            foreach (Component c in g.components.ToList()) Send(c, message, arg);
        }

        internal static void Wake(Component c)
        {
            if (building || !c.gameObject.inScene || c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (!c.enabledSent && c.gameObject.activeInHierarchy)
            {
                c.enabledSent = true;
                Send(c, "OnEnable");
            }
        }

        internal static void Disable(Component c)
        {
            if (!c.enabledSent) return;
            c.enabledSent = false;
            Send(c, "OnDisable");
        }

        /// <summary>Runs a scene builder: its objects get their fields before any of their Awake runs.</summary>
        public static void Build(Action builder)
        {
            int first = objects.Count;
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (GameObject g in objects.Skip(first).ToList())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToList()) Wake(c);
        }

        /// <summary>Makes an object a prefab: out of the scene, only copied by Instantiate.</summary>
        public static GameObject Asset(GameObject g)
        {
            foreach (GameObject part in g.Tree(false))
            {
                part.inScene = false;
                objects.Remove(part);
            }
            return g;
        }

        internal static GameObject Clone(GameObject original, Action<GameObject> place = null)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(original, null, map);
            clone.name = original.name + "(Clone)";
            // References inside the copied hierarchy point to the copies, as Unity does.
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object copy))
                            f.SetValue(c, copy);
            place?.Invoke(clone);
            if (clone.activeInHierarchy)
                foreach (GameObject g in clone.Tree(true).ToList())
                    foreach (Component c in g.components.ToList()) Wake(c);
            return clone;
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name) { tag = source.tag };
            if (!source.activeSelf) g.SetActive(false);
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.SetParent(parent, false);
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component copy = c.Copy();
                g.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToList())
                CloneTree(child.gameObject, g.transform, map);
            return g;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is Component component)
            {
                Disable(component);
                Send(component, "OnDestroy");
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            var root = (GameObject)obj;
            foreach (GameObject g in root.Tree(false).ToList())
            {
                foreach (Component c in g.components.ToList())
                {
                    Disable(c);
                    Send(c, "OnDestroy");
                    c.destroyed = true;
                }
                g.destroyed = true;
                objects.Remove(g);
            }
            root.transform.parent?.children.Remove(root.transform);
        }

        /// <summary>Steps one frame: Start, Update, Invoke, coroutines, tweens, LateUpdate, delayed
        /// Destroy, then a scene load that was asked for.</summary>
        public static void Step(float dt = 1f / 60f)
        {
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (Component c in Active().ToList())
                if (!c.started && c.awoken && c.gameObject.activeInHierarchy)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            foreach (Component c in Active().ToList())
                if (c.started && c.gameObject.activeInHierarchy) Send(c, "Update");
            var resumed = routines.ToList();
            foreach (var call in invokes.Where(i => i.at <= Time.time).OrderBy(i => i.at).ToList())
            {
                invokes.Remove(call);
                Send(call.target, call.method);
            }
            foreach (var r in resumed)
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (!(r.routine.Current is YieldInstruction wait && wait.keepWaiting) && !r.routine.MoveNext()) routines.Remove(r);
            }
            DG.Tweening.DOTween.Step(Time.deltaTime);
            foreach (Component c in Active().ToList())
                if (c.started && c.gameObject.activeInHierarchy) Send(c, "LateUpdate");
            foreach (var d in doomed.Where(d => d.at <= Time.time).ToList())
            {
                doomed.Remove(d);
                DestroyNow(d.target);
            }
            SceneManagement.SceneManager.EndFrame();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++) Step();
        }

        /// <summary>The app sent to the background (true) or back (false): OnApplicationPause to every script.</summary>
        public static void Pause(bool paused)
        {
            foreach (GameObject g in objects.ToList()) SendAll(g, "OnApplicationPause", paused);
        }

        /// <summary>End of play: OnApplicationQuit to every script.</summary>
        public static void Quit()
        {
            foreach (Component c in objects.SelectMany(g => g.components).ToList()) Send(c, "OnApplicationQuit");
        }

        /// <summary>Empties the world, for a test that starts anew.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            invokes.Clear();
            routines.Clear();
            doomed.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            Time.time = 0f;
            Time.timeScale = 1f;
            SceneManagement.SceneManager.Reset();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode { None, Space, UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static bool held, wasHeld;
        public static Vector3 mousePosition { get; private set; }

        /// <summary>The host presses a key: it reads as down until the end of the next frame.</summary>
        public static void Press(KeyCode key) => down.Add(key);

        /// <summary>The host holds the mouse (or a finger) at a position, or lets go.</summary>
        public static void Mouse(bool isHeld, Vector3 position)
        {
            held = isHeld;
            mousePosition = position;
        }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// The button number is ignored, so every button reads as the one held through Input.Mouse;
        /// Unity tells 0 (left), 1 (right) and 2 (middle) apart.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => !held && wasHeld;

        internal static void EndFrame()
        {
            down.Clear();
            wasHeld = held;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>
        /// This draws nothing; in Unity it draws the ray as a line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    /// <summary>Values that last across launches, in a plain file (key, type and value a line).</summary>
    public static class PlayerPrefs
    {
        public static string path { get; private set; } = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
        private static Dictionary<string, object> values;

        /// <summary>Points the prefs at a file and reads it, as a new launch does.</summary>
        public static void Use(string file)
        {
            path = file;
            values = null;
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(path))
                    foreach (string[] p in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                        values[p[0]] = p[1] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture)
                            : p[1] == "float" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
                return values;
            }
        }

        /// <summary>
        /// Every set rewrites the whole file at once; Unity keeps changes in memory and writes them
        /// on PlayerPrefs.Save or when the application quits.
        /// </summary>
        private static void Set(string key, object value)
        {
            Values[key] = value;
            File.WriteAllLines(path, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : kv.Value is float ? "float" : "string")
                + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static float GetFloat(string key) => Values.TryGetValue(key, out object v) && v is float f ? f : 0f;
        public static string GetString(string key) => Values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, WindowsEditor, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// This is a plain field that reports LinuxPlayer until something assigns it; Unity's
        /// platform is a read-only property giving the platform that is actually running.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate;
        /// <summary>
        /// This only prints the address; Unity hands it to the system, which opens it in a browser
        /// or a matching app.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public class HideInInspector : Attribute { }

    public class YieldInstruction
    {
        internal virtual bool keepWaiting => false;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        internal override bool keepWaiting => !isDone;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        private System.Action<T0> calls;
        public void AddListener(System.Action<T0> call) => calls += call;
        public void Invoke(T0 arg) => calls?.Invoke(arg);
    }
}
