// A stand-in for the Unity engine, not the engine: it holds only the members that src/, the example
// and the tests call, and runs the scripts' lifecycle, time, coroutines, simple 2D physics and
// saved prefs. The console is its display.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class Header : Attribute { public Header(string header) { } }

    public class Object
    {
        /// <summary>
        /// Only a GameObject can be cloned here: anything else reaches Clone as null. The copy also
        /// keeps the original's name, while Unity appends "(Clone)" to it.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject copy = Engine.Clone(original as GameObject, null);
            Engine.Wake(copy);
            return copy as T;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.InScene.Where(g => g.activeInHierarchy).SelectMany(g => g.Components).OfType<T>().ToArray();
        }

        /// <summary>
        /// Only a GameObject is queued; destroying a component does nothing in this stub, whereas
        /// Unity removes that component. OnDestroy is never called either.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject) { Engine.Destroyed.Add(gameObject); }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool IsPrefab, IsRemoved;
        private bool _activeSelf = true;

        public string name;
        /// <summary>
        /// Any tag is accepted, while Unity throws for a tag that is not defined in its tag list.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get { return (Transform)Components[0]; } }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy { get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool InPrefab { get { return IsPrefab || (transform.parent != null && transform.parent.gameObject.InPrefab); } }
        internal bool IsDestroyed { get { return IsRemoved || (transform.parent != null && transform.parent.gameObject.IsDestroyed); } }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Components.Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Components[0].Owner = this;
            foreach (Type type in components.Where(type => type != typeof(RectTransform))) { AddComponent(type); }
            Engine.Objects.Add(this);
        }

        /// <summary>
        /// Inactive objects are found too, unlike Unity, whose GameObject.Find returns only active
        /// ones.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.InScene.FirstOrDefault(g => g.name == name);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.Owner = this;
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return Components.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// Inactive children are searched as well, unlike Unity's default, which skips them unless
        /// includeInactive is true.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            return own != null ? own : transform.Children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);
        }

        public void SetActive(bool value)
        {
            if (value == _activeSelf) { return; }
            _activeSelf = value;
            if (value) { Engine.Wake(this); } else { Engine.Sleep(this); }
        }
    }

    public class Component : Object
    {
        internal GameObject Owner;
        internal bool Awoken, Live, Started;
        internal Dictionary<IEnumerator, (int frame, double at)> Coroutines = new Dictionary<IEnumerator, (int, double)>();

        public GameObject gameObject { get { return Owner; } }
        public Transform transform { get { return Owner.transform; } }
        public T GetComponent<T>() { return Owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return Owner.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        public virtual bool enabled { get { return _enabled; } set { _enabled = value; } }
        public bool isActiveAndEnabled { get { return Live && enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing, where Unity returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(this, routine);
        }
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation;
        public Transform parent { get { return _parent; } }
        public Vector3 position
        {
            // World position ignores the parent's rotation and scale, which Unity applies.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            _parent?.Children.Remove(this);
            _parent = parent;
            _parent?.Children.Add(this);
            position = world;
        }
    }

    public class RectTransform : Transform { }

    /// <summary>
    /// There is no gravity, mass or drag: the body moves only by the velocity set on it, whereas
    /// Unity applies gravity by default.
    /// </summary>
    public class Rigidbody2D : Component { public Vector2 velocity; }
    public class Collider2D : Behaviour { public bool isTrigger; }
    public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); }
    public class Collision2D { public GameObject gameObject; }
    public class SpriteRenderer : Component { public Color color = new Color(1, 1, 1, 1); }
    /// <summary>
    /// Play makes no sound and shows nothing.
    /// </summary>
    public class AudioSource : Behaviour { public void Play() { } }
    public class Texture2D : Object { public string name; public Texture2D(int width, int height) { } }

    public class Animator : Behaviour
    {
        /// <summary>
        /// No animation runs; the trigger is only printed to the console.
        /// </summary>
        public void SetTrigger(string name) { Engine.Show(gameObject.name + " animator: " + name); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static Vector2 operator *(Vector2 v, float d) { return new Vector2(v.x * d, v.y * d); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 v, float d) { return new Vector3(v.x * d, v.y * d, v.z * d); }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() { return "RGBA(" + r.ToString("0.00") + ", " + g.ToString("0.00") + ", " + b.ToString("0.00") + ", " + a.ToString("0.00") + ")"; }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float time { get { return (float)Engine.Now; } }
    }

    public static class Random
    {
        private static System.Random _random = new System.Random();
        public static void InitState(int seed) { _random = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static float GetAxis(string axisName) { return Axes.TryGetValue(axisName, out float value) ? value : 0; }
        /// <summary>For the host: the value that a player's keys would give the axis.</summary>
        public static void SetAxis(string axisName, float value) { Axes[axisName] = value; }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Engine.Show("cursor: " + texture?.name + " " + cursorMode);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        /// <summary>
        /// Nothing closes; the flag only makes Engine.Run stop stepping frames.
        /// </summary>
        public static void Quit() { Engine.HasQuit = true; Engine.Show("application quit"); }
    }

    /// <summary>Saved in a file beside the program, so that values outlive a run.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept in a text file of key=value lines, not where Unity keeps them, and only
        /// Save writes them, while Unity also saves on quit.
        /// </summary>
        private static readonly string _path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, int> _ints;

        private static Dictionary<string, int> Ints
        {
            get
            {
                return _ints ??= File.Exists(_path)
                    ? File.ReadAllLines(_path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
                    : new Dictionary<string, int>();
            }
        }

        public static int GetInt(string key) { return Ints.TryGetValue(key, out int value) ? value : 0; }
        public static void SetInt(string key, int value) { Ints[key] = value; }
        public static void Save() { File.WriteAllLines(_path, Ints.Select(pair => pair.Key + "=" + pair.Value)); }
        public static void DeleteAll() { Ints.Clear(); Save(); }
    }

    /// <summary>
    /// The host's side of the stand-in: the objects of the loaded scene, the frame loop and the
    /// scene builders that play the part of Unity's scene files.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<GameObject> Destroyed = new List<GameObject>();
        internal static IEnumerable<GameObject> InScene { get { return Objects.Where(g => !g.InPrefab && !g.IsDestroyed); } }
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();
        private static bool _building;
        internal static int? NextScene;
        internal static double Now;
        internal static int Frames;

        public static Action[] Scenes;
        public static int Scene;
        public static bool HasQuit;
        public static readonly List<string> Shown = new List<string>();

        internal static void Show(string line)
        {
            Shown.Add(line);
            Console.WriteLine("[" + Now.ToString("0.00") + "] " + line);
        }

        /// <summary>Clears the scene, the clock, the input and the display, as at a new start.</summary>
        public static void Reset()
        {
            Clear();
            Now = Frames = 0;
            Time.timeScale = 1f;
            HasQuit = false;
            NextScene = null;
            Input.Axes.Clear();
            Shown.Clear();
        }

        private static void Clear()
        {
            foreach (GameObject gameObject in Objects.ToArray()) { Sleep(gameObject); }
            Objects.Clear();
            Destroyed.Clear();
            _touching.Clear();
            DG.Tweening.ShortcutExtensions.Tweens.Clear();
        }

        /// <summary>Builds scene `index` with its builder, then wakes every object that is not a prefab.</summary>
        public static void Load(int index)
        {
            Clear();
            Scene = index;
            _building = true;
            Scenes[index]();
            _building = false;
            foreach (GameObject gameObject in Objects.Where(g => g.transform.parent == null).ToArray()) { Wake(gameObject); }
        }

        /// <summary>For the host: marks an object built for the scene as a prefab, which never runs.</summary>
        public static GameObject Prefab(GameObject gameObject) { gameObject.IsPrefab = true; return gameObject; }

        public static void Run(float seconds)
        {
            for (int frame = (int)Math.Round(seconds / Time.fixedDeltaTime); frame > 0 && !HasQuit; frame--) { Frame(); }
        }

        /// <summary>
        /// Every frame has the same deltaTime, Update runs at the fixed rate, and FixedUpdate and
        /// LateUpdate are never called, unlike Unity.
        /// </summary>
        public static void Frame()
        {
            Frames++;
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Now += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Running()) { if (!behaviour.Started) { behaviour.Started = true; Call(behaviour, "Start"); } }
            Physics();
            foreach (MonoBehaviour behaviour in Running()) { Call(behaviour, "Update"); }
            foreach (MonoBehaviour behaviour in Running(false))
            {
                foreach (var (routine, wait) in behaviour.Coroutines.ToArray())
                {
                    if (behaviour.Coroutines.ContainsKey(routine) && Frames > wait.frame && Now + 1e-6 >= wait.at) { Step(behaviour, routine); }
                }
            }
            DG.Tweening.ShortcutExtensions.Update();
            foreach (GameObject gameObject in Destroyed.ToArray()) { Sleep(gameObject); gameObject.IsRemoved = true; }
            Destroyed.Clear();
            Objects.RemoveAll(g => g.IsDestroyed);
            if (NextScene.HasValue) { int index = NextScene.Value; NextScene = null; Load(index); }
        }

        private static IEnumerable<MonoBehaviour> Running(bool enabledOnly = true)
        {
            return Objects.ToArray().SelectMany(g => g.Components).OfType<MonoBehaviour>().Where(b => b.Live && (b.enabled || !enabledOnly)).ToArray();
        }

        /// <summary>
        /// Runs a coroutine up to its next yield and keeps when it may resume; it ends when it has no
        /// more steps or its object has gone to sleep.
        /// </summary>
        internal static void Step(Component component, IEnumerator routine)
        {
            bool going;
            try { going = routine.MoveNext(); }
            catch (Exception exception) { Debug.Log(exception); going = false; }
            if (going && component.Live) { component.Coroutines[routine] = (Frames, Now + ((routine.Current as WaitForSeconds)?.Seconds ?? 0)); }
            else { component.Coroutines.Remove(routine); }
        }

        internal static void Call(Component component, string method, params object[] args)
        {
            Type type = component.GetType();
            if (!_methods.TryGetValue((type, method), out MethodInfo info))
            {
                _methods[(type, method)] = info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            // As in Unity, an exception in a script is logged and the game goes on.
            try { info?.Invoke(component, args); }
            catch (TargetInvocationException exception) { Debug.Log(exception.InnerException); }
        }

        /// <summary>Awake and OnEnable for an active object of the scene and its active children.</summary>
        internal static void Wake(GameObject gameObject)
        {
            if (_building || gameObject.InPrefab || gameObject.IsDestroyed || !gameObject.activeInHierarchy) { return; }
            foreach (Component component in gameObject.Components.ToArray())
            {
                if (!component.Awoken) { component.Awoken = true; Call(component, "Awake"); }
                if (!component.Live) { component.Live = true; Call(component, "OnEnable"); }
            }
            foreach (Transform child in gameObject.transform.Children.ToArray()) { Wake(child.gameObject); }
        }

        /// <summary>OnDisable for what was live, and its coroutines stop.</summary>
        internal static void Sleep(GameObject gameObject)
        {
            foreach (Component component in gameObject.Components.ToArray())
            {
                component.Coroutines.Clear();
                if (component.Live) { component.Live = false; Call(component, "OnDisable"); }
            }
            foreach (Transform child in gameObject.transform.Children.ToArray()) { Sleep(child.gameObject); }
        }

        /// <summary>A deep copy of the object and its children, with the field values of each component.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.tag = original.tag;
            copy.SetActive(original.activeSelf);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (Component component in original.Components.Skip(1))
            {
                Component added = copy.AddComponent(component.GetType());
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(added, field.GetValue(component));
                    }
                }
            }
            foreach (Transform child in original.transform.Children) { Clone(child.gameObject, copy.transform); }
            return copy;
        }

        /// <summary>
        /// Moves each rigidbody by its velocity, then sends the trigger or collision messages for
        /// each pair of colliders of two hierarchies that has started to overlap.
        /// </summary>
        private static void Physics()
        {
            foreach (Rigidbody2D body in Objects.SelectMany(g => g.Components).OfType<Rigidbody2D>().Where(b => b.Live).ToArray())
            {
                body.transform.position = body.transform.position + (Vector3)(body.velocity * Time.deltaTime);
            }
            BoxCollider2D[] colliders = Objects.SelectMany(g => g.Components).OfType<BoxCollider2D>().Where(c => c.Live && c.enabled).ToArray();
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if (Root(a.transform) == Root(b.transform) || !Overlap(a, b)) { continue; }
                    touching.Add((a, b));
                    if (_touching.Contains((a, b))) { continue; }
                    // Only enter messages are sent, never stay or exit, and no rigidbody is needed
                    // on either side, while Unity requires one for trigger and collision messages.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a.gameObject, "OnTriggerEnter2D", b);
                        Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        // Solid bodies pass through each other here; Unity would also push them
                        // apart.
                        Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                        Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
            }
            _touching = touching;
        }

        private static Transform Root(Transform transform) { return transform.parent == null ? transform : Root(transform.parent); }

        private static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            // Collider offset, rotation and scale are ignored: each box is centred on its
            // transform.
            return Math.Abs(pa.x - pb.x) < (a.size.x + b.size.x) / 2 && Math.Abs(pa.y - pb.y) < (a.size.y + b.size.y) / 2;
        }

        private static void Send(GameObject gameObject, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in gameObject.Components.OfType<MonoBehaviour>().ToArray()) { Call(behaviour, message, argument); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame the scene's objects go and the host's builder makes the new scene.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.NextScene = sceneBuildIndex; }
    }
}
