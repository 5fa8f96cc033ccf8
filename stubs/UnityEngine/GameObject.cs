// Stand-in for the Unity engine's GameObject, Component, Behaviour and MonoBehaviour: plain objects, messages sent by reflection, renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeSelfField = true, prefab, kept, building;
        public Transform transform { get; private set; }
        /// <summary>
        /// Layer and tag are plain fields that accept any value, whereas Unity reports a layer
        /// outside 0 to 31 or a tag that is not defined in the project.
        /// </summary>
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene { get { var r = transform.root.gameObject; return !destroyed && !r.prefab && !r.building; } }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            Engine.Refresh(this);
        }

        internal void Attach(Component c) { c.go = this; comps.Add(c); }
        // RectTransform takes the place of the Transform, as on a UI object.
        internal RectTransform UseRect()
        {
            if (transform is RectTransform rt) return rt;
            rt = new RectTransform();
            rt.CopyFrom(transform);
            rt.go = this;
            comps[comps.IndexOf(transform)] = rt;
            transform.destroyed = true;
            transform = rt;
            return rt;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return UseRect();
            var c = (Component)Activator.CreateInstance(type, true);
            Engine.InitFields(c, 0);
            Attach(c);
            if (c is MonoBehaviour mb) Engine.Wake(mb);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
        public T GetComponentInChildren<T>(bool includeInactive = false) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(l, includeInactive); return l.ToArray(); }
        void Collect<T>(List<T> l, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in comps) if (c is T t) l.Add(t);
            foreach (var ch in transform.children) ch.gameObject.Collect(l, includeInactive);
        }

        // Calls the method of that name (any visibility, base classes too) on each MonoBehaviour; inactive objects get no messages.
        public void SendMessage(string methodName) => Send(methodName, false, null);
        public void SendMessage(string methodName, object value) => Send(methodName, true, value);
        void Send(string methodName, bool hasArg, object value)
        {
            if (!activeInHierarchy) return;
            bool any = false;
            foreach (var c in comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && Engine.CallWith(mb, methodName, hasArg, value)) any = true;
            if (!any) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        /// <summary>
        /// Compares the strings only, so a tag that is not defined simply gives false here, where
        /// Unity reports it as not defined.
        /// </summary>
        public bool CompareTag(string t) => go.tag == t;
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; if (this is MonoBehaviour mb) Engine.Wake(mb); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, on;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy || destroyed)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine { routine = routine, owner = this };
            routines.Add(c);
            Engine.Step(c);
            return c;
        }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in routines.ToArray()) if (c.routine == routine) Engine.Stop(c); }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal Coroutine waitFor, waiter;
        internal int readyFrame;
        internal double readyTime;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
