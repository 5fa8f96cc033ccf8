// Stand-in for the Unity engine's player loop, object copying and destruction. `Engine` is not an engine API: it is the driver
// whoever plays the engine's part calls (tests, the example). It renders, plays and simulates nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();   // scene objects, kept ones and prefabs
        internal static readonly List<(Object obj, double at)> pending = new List<(Object, double)>();
        internal static double clock;
        internal static int frame;
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        public static int leaderboardsShown, achievementsShown;

        // Empties the world (scene objects, kept ones, prefabs; no messages are sent), clock 0, keys released, active scene "".
        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.comps) { c.destroyed = true; (c as MonoBehaviour)?.routines.Clear(); }
            }
            objects.Clear(); pending.Clear();
            clock = 0; frame = 0; Time.deltaTime = 0.02f;
            down.Clear(); up.Clear(); pressed.Clear(); released.Clear();
            Screen.width = 1080; Screen.height = 1920;
            SceneManager.active = ""; SceneManager.names.Clear();
            leaderboardsShown = achievementsShown = 0; QualitySettings.level = 0;
        }

        // One frame: Start (once), FixedUpdate, Update, coroutines, LateUpdate, then pending destroys.
        public static void Frame(float deltaTime = 0.02f)
        {
            frame++;
            Time.deltaTime = deltaTime;
            clock += Time.deltaTime;
            down = pressed; up = released; pressed = new HashSet<KeyCode>(); released = new HashSet<KeyCode>();
            for (var todo = Live(false); todo.Count > 0; todo = Live(false))
                foreach (var mb in todo) if (IsLive(mb) && !mb.started) { mb.started = true; Call(mb, "Start"); }
            var ready = Live(true);
            // FixedUpdate runs exactly once per Frame, whatever deltaTime; Unity runs it on a
            // fixed timestep, zero or several times a frame.
            foreach (var mb in ready) if (IsLive(mb)) Call(mb, "FixedUpdate");
            foreach (var mb in ready) if (IsLive(mb)) Call(mb, "Update");
            foreach (var go in objects.ToArray())
                if (go.InScene && go.activeInHierarchy)
                    foreach (var c in go.comps.ToArray())
                        if (c is MonoBehaviour mb) foreach (var co in mb.routines.ToArray()) if (Ready(co)) Step(co);
            foreach (var mb in ready) if (IsLive(mb)) Call(mb, "LateUpdate");
            for (int i; (i = pending.FindIndex(p => p.at <= clock + 1e-5)) >= 0;) { var o = pending[i].obj; pending.RemoveAt(i); DestroyNow(o); }
            down.Clear(); up.Clear();
        }

        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            for (int n = (int)Math.Ceiling(seconds / deltaTime - 1e-4); n > 0; n--) Frame(deltaTime);
        }

        public static void PressKey(KeyCode key) => pressed.Add(key);
        public static void ReleaseKey(KeyCode key) => released.Add(key);
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
        public static void SetPersistentDataPath(string path) => Application.dataPath = path;

        // Turns a scene object into a prefab: it leaves the scene, gets no more messages, survives scene loads; Instantiate makes
        // live copies. It only flags the object: scripts added while it was an active scene object have had their Awake/OnEnable,
        // so build a prefab whose scripts must not wake with an inactive root (SetActive(false) before adding components).
        // The prefab's root is then marked active again, without messages, so that its copies are active and wake.
        public static GameObject MakePrefab(GameObject go)
        {
            go.transform.SetParent(null);
            go.prefab = true;
            go.activeSelfField = true;
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true)) mb.routines.Clear();
            return go;
        }
        public static T MakePrefab<T>(T component) where T : Component { MakePrefab(component.gameObject); return component; }

        // ---- lifecycle

        static bool IsLive(MonoBehaviour mb) => !mb.destroyed && !mb.doomed && mb.awoken && mb.enabled && mb.go.InScene && mb.go.activeInHierarchy && !Doomed(mb.go.transform);
        static bool Doomed(Transform t) => t is not null && (t.gameObject.doomed || Doomed(t.parent));
        static List<MonoBehaviour> Live(bool started)
        {
            var l = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray())
                if (go.InScene && go.activeInHierarchy)
                    foreach (var c in go.comps) if (c is MonoBehaviour mb && IsLive(mb) && mb.started == started) l.Add(mb);
            return l;
        }

        // Awake once and OnEnable when the object is active in the scene; OnDisable (and coroutines stopped) when it no longer is.
        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.go.transform.root.gameObject.prefab) return;
            bool act = mb.go.InScene && mb.go.activeInHierarchy;
            if (act && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.destroyed) return;
            act = mb.go.InScene && mb.go.activeInHierarchy;
            if (act && mb.enabled && !mb.on) { mb.on = true; Call(mb, "OnEnable"); }
            else if (!(act && mb.enabled) && mb.on) { mb.on = false; Call(mb, "OnDisable"); }
            if (!act) foreach (var co in mb.routines.ToArray()) Stop(co);
        }
        internal static void Refresh(GameObject go)
        {
            foreach (var g in Tree(go))
                foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb) Wake(mb);
        }
        static List<GameObject> Tree(GameObject go, List<GameObject> l = null)
        {
            l ??= new List<GameObject>();
            l.Add(go);
            foreach (var t in go.transform.children.ToArray()) Tree(t.gameObject, l);
            return l;
        }

        // ---- messages

        static readonly Dictionary<(Type, string), List<MethodInfo>> methods = new Dictionary<(Type, string), List<MethodInfo>>();
        static List<MethodInfo> Methods(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var l)) return l;
            l = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.ContainsGenericParameters && m.GetParameters().Length <= 1) l.Add(m);
            return methods[(type, name)] = l;
        }
        internal static void Call(MonoBehaviour mb, string name) => CallWith(mb, name, false, null);
        // Returns whether the behaviour has such a method; a message returning IEnumerator runs as a coroutine.
        internal static bool CallWith(MonoBehaviour mb, string name, bool hasArg, object value)
        {
            MethodInfo zero = null, one = null;
            foreach (var m in Methods(mb.GetType(), name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) zero ??= m;
                else if (hasArg && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) one ??= m;
            }
            var method = one ?? zero;
            if (method == null) return false;
            var r = method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, method == one ? new[] { value } : null, null);
            // Any message returning IEnumerator becomes a coroutine here, even Update; Unity
            // allows this only for some messages such as Start and reports an error for Update.
            if (r is IEnumerator e) mb.StartCoroutine(e);
            return true;
        }

        // ---- coroutines

        static bool Ready(Coroutine co) => !co.done && (co.waitFor == null || co.waitFor.done) && frame >= co.readyFrame && clock >= co.readyTime - 1e-5;
        internal static void Stop(Coroutine co) { co.done = true; co.owner.routines.Remove(co); }
        internal static void Step(Coroutine co)
        {
            while (!co.done)
            {
                bool more;
                try { more = co.routine.MoveNext(); } catch { Stop(co); throw; }
                if (co.done) return;
                if (!more)
                {
                    Stop(co);
                    var w = co.waiter;   // the coroutine waiting for this one goes on at once
                    if (w != null && !w.done && w.waitFor == co) { w.waitFor = null; Step(w); }
                    return;
                }
                co.readyFrame = frame + 1; co.readyTime = 0; co.waitFor = null;
                switch (co.routine.Current)
                {
                    case WaitForSeconds ws: co.readyTime = clock + ws.seconds; return;
                    case IEnumerator e:
                        var child = co.owner.StartCoroutine(e);
                        if (child == null || child.done) continue;
                        co.waitFor = child; child.waiter = co; return;
                    case Coroutine c:
                        if (c.done) continue;
                        co.waitFor = c; c.waiter = co; return;
                    // Any other yield, such as WaitUntil, WaitForEndOfFrame or WaitForFixedUpdate,
                    // only waits one frame here; Unity waits for the condition, the end of the
                    // frame or the next physics step.
                    default: return;   // null and anything else: next frame
                }
            }
        }

        // ---- destruction

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed || o.dying) return;
            if (o is GameObject go)
            {
                var tree = Tree(go);
                foreach (var g in tree) g.dying = true;
                bool messages = go.InScene;
                foreach (var g in tree)
                    foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb && mb.on && messages) { mb.on = false; Call(mb, "OnDisable"); }
                foreach (var g in tree)
                    foreach (var c in g.comps.ToArray()) { c.dying = true; if (c is MonoBehaviour mb && mb.awoken && messages) Call(mb, "OnDestroy"); }
                go.transform.parent?.children.Remove(go.transform);
                foreach (var g in tree)
                {
                    foreach (var c in g.comps) { c.destroyed = true; if (c is MonoBehaviour mb) foreach (var co in mb.routines.ToArray()) Stop(co); }
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (o is Component c)
            {
                if (c is Transform) return;   // the engine refuses too
                c.dying = true;
                if (c is MonoBehaviour mb)
                {
                    if (mb.on) { mb.on = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                    foreach (var co in mb.routines.ToArray()) Stop(co);
                }
                c.go.comps.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        // ---- copying (Instantiate) and serialized fields

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion rotation)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Func<Object, Object> remap = o => map.TryGetValue(o, out var n) ? n : o;
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src is null)
            {
                var copy = (Object)New(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, remap, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var made = new List<GameObject>();
            var root = CloneTree(src, map, made);
            foreach (var kv in new List<KeyValuePair<Object, Object>>(map))
                if (kv.Key is Component) { CopyFields(kv.Key, kv.Value, remap, 0); InitFields(kv.Value, 0); }
            root.name = src.name + "(Clone)";
            if (parent is not null)
            {
                Vector3 p = src.transform.position; Quaternion r = src.transform.rotation;
                root.transform.SetParent(parent, false);
                if (worldSpace) { root.transform.position = p; root.transform.rotation = r; }
            }
            if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation; }
            foreach (var g in made) g.building = false;
            Refresh(root);
            return map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> made)
        {
            var go = new GameObject(src.name) { building = true, activeSelfField = src.activeSelfField, layer = src.layer, tag = src.tag };
            made.Add(go);
            if (src.transform is RectTransform) go.UseRect();
            map[src] = go; map[src.transform] = go.transform;
            foreach (var c in src.comps)
                if (!(c is Transform)) { var n = (Component)New(c.GetType()); go.Attach(n); map[c] = n; }
            foreach (var t in src.transform.children.ToArray()) CloneTree(t.gameObject, map, made).transform.SetParent(go.transform, false);
            return go;
        }

        static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static bool SerializableClass(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && t.IsClass && !t.IsAbstract
            && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) && !t.ContainsGenericParameters
            && !(t.Namespace ?? "").StartsWith("System");
        /// <summary>
        /// This accepts nested lists and arrays of lists, and any non-generic struct; Unity
        /// serializes neither nested collections nor structs without [Serializable], so Instantiate
        /// here copies fields that Unity would not carry over.
        /// </summary>
        static bool SerializableType(Type t) =>
            t.IsValueType ? !t.IsGenericType || t.IsEnum
            : t == typeof(string) || typeof(Object).IsAssignableFrom(t) || SerializableClass(t)
              || (t.IsArray ? t.GetArrayRank() == 1 && SerializableType(t.GetElementType()) : IsList(t) && SerializableType(t.GetGenericArguments()[0]));

        // The fields the engine serializes: public or [SerializeField], not static, readonly or [NonSerialized], of a serializable type.
        static readonly Dictionary<Type, List<FieldInfo>> fieldsOf = new Dictionary<Type, List<FieldInfo>>();
        static List<FieldInfo> Serialized(Type type)
        {
            if (fieldsOf.TryGetValue(type, out var l)) return l;
            l = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && SerializableType(f.FieldType)) l.Add(f);
            return fieldsOf[type] = l;
        }

        static void CopyFields(object src, object dst, Func<Object, Object> remap, int depth)
        {
            foreach (var f in Serialized(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), remap, depth));
        }
        // Object references are redirected into the copied tree; serializable classes, lists and arrays are copied deep.
        static object CopyValue(object v, Func<Object, Object> remap, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return remap(o);
                case string _: return v;
                case UnityEventBase e: return e.CopyWith(remap);
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), remap, depth), i);
                    return na;
            }
            var t = v.GetType();
            if (IsList(t))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) l.Add(CopyValue(x, remap, depth));
                return l;
            }
            if (SerializableClass(t) && depth < 10) { var n = New(t); CopyFields(v, n, remap, depth + 1); return n; }
            return v;
        }

        // A scene leaves serialized strings, lists, arrays and serializable classes (UnityEvent too) non-null and empty.
        internal static void InitFields(object o, int depth)
        {
            foreach (var f in Serialized(o.GetType()))
            {
                var v = f.GetValue(o);
                var t = f.FieldType;
                if (v != null) { if (depth < 7 && SerializableClass(v.GetType())) InitFields(v, depth + 1); }
                else if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsList(t)) f.SetValue(o, Activator.CreateInstance(t));
                else if (depth < 7 && SerializableClass(t)) { var n = New(t); InitFields(n, depth + 1); f.SetValue(o, n); }
            }
        }
    }
}
