// Stand-in for Unity's engine (UnityEngine): the object model, components, messages and the frame loop
// that the console host drives. Written from the game's calls; plain, but the work is real.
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
        private string _name;
        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b)) return Alive(a) == Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && !Alive(this); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
        public static void Destroy(Object obj) { if (Alive(obj)) Engine.pendingDestroy.Add(obj); }
        /// <summary>
        /// allowDestroyingAssets is ignored here, so an asset is destroyed either way; Unity
        /// refuses to destroy an asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad, isAsset;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (!asset) Engine.objects.Add(this);
        }

        /// <summary>A prefab or other asset: not in the scene, no messages until it is instantiated.</summary>
        public static GameObject CreateAsset(string name) { return new GameObject(name, true); }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            // Only activeSelf changes here and no OnEnable or OnDisable message is sent, whereas
            // Unity sends them to the object's behaviours on activation and deactivation.
            activeSelf = value;
            if (value) Engine.AwakeHierarchy(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            Engine.FillSerializedDefaults(c);
            components.Add(c);
            Engine.TryAwake(c);
            return c;
        }

        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() where T : class { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() where T : class { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list, bool includeInactive) where T : class
        {
            if (!includeInactive && !go.activeInHierarchy && !go.isAsset) return;
            list.AddRange(go.components.Where(c => !c.destroyed).OfType<T>());
            foreach (Transform child in go.transform.children.ToList()) Collect(child.gameObject, list, includeInactive);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        /// <summary>
        /// Matches only the exact name; Unity's GameObject.Find also treats a name containing '/'
        /// as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy);
        }

        /// <summary>
        /// A method name that no behaviour handles is silently skipped here; Unity's SendMessage by
        /// default logs an error when it finds no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour) Engine.Send(c, methodName, value);
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Camera camera { get { return gameObject.camera; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so changing it sends no OnEnable or OnDisable as Unity's enabled
        /// property does; a disabled behaviour only drops out of Live.
        /// </summary>
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            Engine.StepCoroutine(co);
            return co;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Vector3 position
        {
            // World position here is the sum of the local positions up the chain, without the
            // parents' rotation and scale that Unity applies: a child at local (1,0,0) under a
            // parent at (10,0,0) is at (11,0,0) here even if the parent is turned or scaled.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }
        public Quaternion localRotation { get { return Quaternion.Euler(localEulerAngles); } set { localEulerAngles = value.eulerAngles; } }
        /// <summary>
        /// The local rotation is returned and set as is; Unity combines it with every parent's
        /// rotation.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 world = position;
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
                position = world;
                if (value != null && !value.gameObject.isAsset && gameObject.isAsset) Engine.Adopt(gameObject);
            }
        }
        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public Transform FindChild(string name) { return Find(name); }
        /// <summary>
        /// Only direct children with the exact name; Unity's Transform.Find also follows
        /// '/'-separated paths down the hierarchy.
        /// </summary>
        public Transform Find(string name) { return children.FirstOrDefault(c => !c.destroyed && c.name == name); }
        public void Rotate(Vector3 euler) { localEulerAngles += euler; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    /// <summary>The frame loop and scene bookkeeping that the host drives; Unity's part of the work.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Component> deferredAwake = new List<Component>();
        static float fixedAccumulator;

        /// <summary>Builds a scene by name; set by the host. Objects it makes are awoken after it returns.</summary>
        public static Action<string> SceneBuilder;
        /// <summary>Plug-in stand-ins' per-frame work (tweens) runs after the Update pass; OnReset clears it.</summary>
        public static event Action OnFrame;
        public static event Action OnReset;
        public static string LoadedLevelName { get; private set; } = "";
        internal static string pendingLevel;
        public static bool Building { get; private set; }

        public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(o => !o.destroyed); } }
        /// <summary>True while a coroutine waits on a web request that has not answered yet.</summary>
        public static bool WaitingOnWeb { get { return coroutines.Any(co => !co.done && co.routine.Current is WWW w && !w.isDone); } }

        /// <summary>Clears every object, prefs kept, as at a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var o in objects.ToList()) DestroyNow(o);
            objects.Clear(); pendingDestroy.Clear(); coroutines.Clear(); deferredAwake.Clear();
            pendingLevel = null; LoadedLevelName = ""; Time.time = 0; fixedAccumulator = 0;
            GUI.Reset(); Input.EndFrame();
            OnReset?.Invoke();
        }

        /// <summary>Destroys all objects not kept by DontDestroyOnLoad and runs the scene's builder.</summary>
        public static void LoadScene(string name)
        {
            foreach (var o in objects.ToList())
                if (!o.destroyed && !o.transform.root.gameObject.keepOnLoad) DestroyNow(o);
            LoadedLevelName = name;
            Building = true;
            try { SceneBuilder?.Invoke(name); }
            finally { Building = false; }
            foreach (var c in deferredAwake.ToList()) TryAwake(c);
            deferredAwake.Clear();
        }

        /// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, then destroys and level loads.</summary>
        public static void Step()
        {
            // deltaTime is fixed at 1/60 s per Step whatever real time passes, unlike Unity, which
            // measures it; after 60 Steps Time.time is 1.0.
            Time.deltaTime = 1f / 60f;
            Time.time += Time.deltaTime;
            foreach (var c in Live()) if (!c.started && c.awoken) { c.started = true; Send(c, "Start", null); }
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                foreach (var c in Live()) if (c.started) Send(c, "FixedUpdate", null);
            }
            foreach (var c in Live()) if (c.started) Send(c, "Update", null);
            OnFrame?.Invoke();
            foreach (var co in coroutines.ToList()) StepCoroutine(co);
            coroutines.RemoveAll(co => co.done);
            foreach (var c in Live()) if (c.started) Send(c, "LateUpdate", null);
            GUI.BeginPass();
            foreach (var c in Live()) if (c.started) Send(c, "OnGUI", null);
            GUI.EndPass();
            Input.EndFrame();
            EndOfFrame();
        }

        internal static void EndOfFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level);
            }
        }

        /// <summary>The live, enabled behaviours of active objects, in the order their objects were made.</summary>
        static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            foreach (var o in objects.ToList())
                if (!o.destroyed && o.activeInHierarchy)
                    foreach (var c in o.components.ToList())
                        if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && mb.awoken) list.Add(mb);
            return list;
        }

        internal static void StepCoroutine(Coroutine co)
        {
            if (co.done) return;
            if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
            if (co.routine.Current is WWW www && !www.isDone) return;
            if (!co.routine.MoveNext()) co.done = true;
        }

        internal static MethodInfo FindMethod(Type type, string method)
        {
            if (methodCache.TryGetValue((type, method), out var found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(m => m.Name == method && m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            return methodCache[(type, method)] = found;
        }

        /// <summary>Sends a message to a component's most derived method of that name, if it has one.</summary>
        public static void Send(Component c, string method, object arg)
        {
            if (c.destroyed) return;
            MethodInfo m = FindMethod(c.GetType(), method);
            if (m == null) return;
            // An exception from a message is rethrown here and ends the Step; Unity logs it and
            // carries on with the other behaviours.
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { throw new Exception(c.GetType().Name + "." + method + ": " + e.InnerException.Message, e.InnerException); }
        }

        internal static void TryAwake(Component c)
        {
            if (c.awoken || c.destroyed || c.gameObject.isAsset) return;
            if (Building) { if (!deferredAwake.Contains(c)) deferredAwake.Add(c); return; }
            if (!c.gameObject.activeInHierarchy) return;
            c.awoken = true;
            Send(c, "Awake", null);
        }

        internal static void AwakeHierarchy(GameObject go)
        {
            foreach (var c in go.components.ToList()) TryAwake(c);
            foreach (Transform child in go.transform.children.ToList()) AwakeHierarchy(child.gameObject);
        }

        /// <summary>An asset parented into the scene becomes a scene object.</summary>
        internal static void Adopt(GameObject go)
        {
            go.isAsset = false;
            if (!objects.Contains(go)) objects.Add(go);
            foreach (Transform child in go.transform.children) Adopt(child.gameObject);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components) c.destroyed = true;
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        /// <summary>Object.Instantiate: copies an object with its children and components; Awake runs at once.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is TextAsset ta) return new TextAsset(ta.text) { name = ta.name + "(Clone)" };
            if (original is Component comp) return ((GameObject)Clone(comp.gameObject, position, rotation)).GetComponent(comp.GetType());
            // Objects other than GameObjects, components and TextAssets come back uncopied here;
            // Unity's Instantiate returns a new copy of them.
            if (!(original is GameObject source)) return original;
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree(source, map, null);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform)) RemapFields(c, map);
            AwakeHierarchy(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map, Transform parent)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) { copy.transform.parent = parent; }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                // MemberwiseClone copies every field, private and non-serialized ones too, and
                // shares any referenced object that RemapFields does not rewrite; Unity's
                // Instantiate copies only serialized data.
                var clone = (Component)CloneMember.Invoke(c, null);
                clone.gameObject = copy; clone.awoken = false; clone.started = false;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children) CopyTree(child.gameObject, map, copy.transform);
            return copy;
        }

        static readonly MethodInfo CloneMember = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static void RemapFields(Component c, Dictionary<object, object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v == null) continue;
                    if (map.TryGetValue(v, out object mapped)) f.SetValue(c, mapped);
                    else if (v is Array arr && arr.Rank == 1)
                    {
                        var copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is object e && map.TryGetValue(e, out object m)) copy.SetValue(m, i);
                        f.SetValue(c, copy);
                    }
                    else if (v is IList list && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object e in list) copy.Add(e != null && map.TryGetValue(e, out object m) ? m : e);
                        f.SetValue(c, copy);
                    }
                }
        }

        /// <summary>As Unity's serializer: public List, array and string fields start empty, not null.</summary>
        internal static void FillSerializedDefaults(Component c)
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null || f.IsInitOnly) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        internal static Type FindType(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = asm.GetType(name) ?? asm.GetType("UnityEngine." + name);
                if (t != null) return t;
            }
            throw new ArgumentException("No component type " + name);
        }
    }
}
