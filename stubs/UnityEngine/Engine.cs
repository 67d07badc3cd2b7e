/*
 * Stand-in for the Unity engine (not Unity itself): objects, components, transforms and the frame
 * loop, keeping the Unity rules that the scripts depend on. Engine is the host's side: it builds
 * the scene registered for a name, runs frames and prints what the game does.
 */
using System;
using System.Collections;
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

        /// <summary>
        /// Only this bool conversion treats a destroyed object as gone; == is not overloaded here,
        /// so a destroyed object still compares unequal to null, unlike Unity, where it compares
        /// equal.
        /// </summary>
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            var clone = Instantiate(original, parent);
            var t = (clone as Component)?.transform ?? ((GameObject)(object)clone).transform;
            t.position = position;
            t.rotation = rotation;
            return clone;
        }

        static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool building = Engine.building;
            Engine.building = true;
            var root = Engine.Clone(source, map);
            root.name = source.name + "(Clone)";
            foreach (var (from, to) in map.Where(p => p.Key is Component && p.Key is not Transform))
                Engine.CopyFields(from, to, map);
            if (parent != null) root.transform.parent = parent;
            Engine.building = building;
            if (!building && root.activeInHierarchy) Engine.Activate(root, true);
            return (T)map[original];
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            // Only GameObjects are accepted, so a component passed here fails the cast, whereas
            // Unity's DestroyImmediate also removes a single component.
            var go = (GameObject)obj;
            foreach (var child in go.transform.children.ToList()) DestroyImmediate(child.gameObject);
            foreach (var m in go.components.OfType<MonoBehaviour>().Where(m => m.awake))
            {
                if (m.enabled && go.activeInHierarchy) Engine.Call(m, "OnDisable");
                Engine.Call(m, "OnDestroy");
                m.destroyed = true;
            }
            go.transform.parent?.children.Remove(go.transform);
            Engine.objects.Remove(go);
            Engine.components.RemoveAll(c => c.gameObject == go);
            go.destroyed = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            Engine.Add(this, transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.Activate(this, value);
        }

        public T AddComponent<T>() where T : Component, new() => (T)Engine.Add(this, new T());

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var own = GetComponent<T>();
            return own != null ? own : transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// Any string is accepted as a tag, and an unknown one just finds nothing here, unlike
        /// Unity, which throws for tags not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour m && m.awake && gameObject.activeInHierarchy) Engine.Call(m, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this };
            if (routine.MoveNext()) Engine.coroutines.Add(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var p = position;
                var r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parent == null ? local : parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(localRotation) * ((parent == null ? p : parent.InverseTransformPoint(p)) - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
    }

    /// <summary>The host's side of the stand-in: the scene, the frame loop and what the game prints.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool building;
        internal static MonoBehaviour current;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static bool quit;
        public static IEnumerable<GameObject> Objects => objects;

        public static GameObject Find(string name) => objects.FirstOrDefault(o => o.name == name);

        public static void Print(string line) => Console.WriteLine($"[{Time.time:F2}] {line}");

        /// <summary>Clears the scene and builds the one that the host registered under the name.</summary>
        public static void Load(string sceneName)
        {
            SceneManager.pending = null;
            if (!SceneManager.builders.TryGetValue(sceneName, out var build))
            {
                Print($"scene '{sceneName}' couldn't be loaded");
                return;
            }
            foreach (var root in objects.Where(o => o.transform.parent == null).ToList()) Object.DestroyImmediate(root);
            coroutines.Clear();
            Physics.touching.Clear();
            building = true;
            build();
            building = false;
            foreach (var root in objects.Where(o => o.transform.parent == null && o.activeInHierarchy).ToList()) Activate(root, true);
            Print($"scene {sceneName} loaded");
            // No input reaches a loaded scene before its first frame has started the scripts.
            Starts();
        }

        /// <summary>One frame of 0.02 s: Start, FixedUpdate, physics, Update, coroutines, LateUpdate, OnGUI.</summary>
        public static void Frame()
        {
            Starts();
            Each("FixedUpdate");
            Physics.Step();
            Each("Update");
            foreach (var c in coroutines.ToList())
                if (!Runs(c.owner) || !c.routine.MoveNext()) coroutines.Remove(c);
            Each("LateUpdate");
            GUI.drawn.Clear();
            Each("OnGUI");
            Input.EndFrame();
            Time.time += Time.deltaTime;
            if (SceneManager.pending != null) Load(SceneManager.pending);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)MathF.Round(seconds / Time.deltaTime); i > 0 && !quit; i--) Frame();
        }

        static void Starts() => Each("Start", m => !m.started && (m.started = true));

        static bool Runs(MonoBehaviour m) => !m.destroyed && m.enabled && m.gameObject.activeInHierarchy;

        static void Each(string message, Func<MonoBehaviour, bool> when = null)
        {
            foreach (var m in components.OfType<MonoBehaviour>().ToList())
                if (Runs(m) && (when == null || when(m))) Call(m, message);
        }

        internal static void Message(Component target, string message, object argument)
        {
            foreach (var m in target.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (Runs(m)) Call(m, message, argument);
        }

        internal static void Call(MonoBehaviour m, string message, params object[] arguments)
        {
            var key = (m.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            current = m;
            try { method.Invoke(m, method.GetParameters().Length == 0 ? null : arguments); }
            catch (TargetInvocationException e) { Print($"{e.InnerException.GetType().Name} in {m.GetType().Name}.{message} on {m.name}: {e.InnerException.Message}"); }
        }

        internal static Component Add(GameObject go, Component c)
        {
            c.gameObject = go;
            c.name = go.name;
            go.components.Add(c);
            if (c is not Transform) components.Add(c);
            if (c is MonoBehaviour m && !building && go.activeInHierarchy) Wake(m);
            return c;
        }

        static void Wake(MonoBehaviour m)
        {
            if (!m.awake)
            {
                m.awake = true;
                Call(m, "Awake");
            }
            if (m.enabled) Call(m, "OnEnable");
        }

        internal static void Activate(GameObject go, bool on)
        {
            if (building) return;
            foreach (var m in go.components.OfType<MonoBehaviour>().ToList())
                if (on) Wake(m);
                else if (m.enabled && m.awake) Call(m, "OnDisable");
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Activate(child.gameObject, on);
        }

        internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => c is not Transform))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).on = b.on;
                map[c] = Add(go, copy);
            }
            foreach (var child in source.transform.children) Clone(child.gameObject, map).transform.parentTransform = go.transform;
            go.transform.children.AddRange(source.transform.children.Select(c => ((GameObject)map[c.gameObject]).transform));
            go.SetActive(source.activeSelf);
            return go;
        }

        // Copies what Unity serializes: public and [SerializeField] fields, with references into the
        // cloned hierarchy pointed at their clones.
        internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        // Non-Object references such as lists and serializable class instances end
                        // up shared with the original, unlike Unity, which gives the clone its own
                        // copies; only Object fields and Object[] arrays are pointed at clones
                        // here.
                        var value = f.GetValue(from);
                        if (value is Object o && map.TryGetValue(o, out var clone)) value = clone;
                        if (value is Object[] array)
                        {
                            var copy = (Object[])array.Clone();
                            for (int i = 0; i < copy.Length; i++)
                                if (copy[i] != null && map.TryGetValue(copy[i], out var c)) copy[i] = c;
                            value = copy;
                        }
                        f.SetValue(to, value);
                    }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Filled by the host: what builds each scene that the game names.</summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string pending;

        public static void LoadScene(string sceneName) => pending = sceneName;
    }
}
