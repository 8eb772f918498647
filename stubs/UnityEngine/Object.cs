// Stands in for the engine's object model: UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. The console player (ConsolePlayer.cs) runs their frame messages.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string m_name = "";
        internal bool m_destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        /// <summary>Destroys a game object (with its children and components) or one component.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject) ((GameObject)obj).DestroyTree();
            else if (obj is Component) ((Component)obj).DestroyComponent();
            else if (obj != null) obj.m_destroyed = true;
        }

        public static void DestroyImmediate(Object obj) { Destroy(obj); }

        /// <summary>There is one scene that is never unloaded, so this keeps nothing extra.</summary>
        public static void DontDestroyOnLoad(Object obj) { }

        /// <summary>The first component of that type on an active object (disabled components count).</summary>
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in ConsolePlayer.s_objects)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.m_components)
                    if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (GameObject go in ConsolePlayer.s_objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components)
                        if (c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        /// <summary>Like the engine, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.m_destroyed, bn = ReferenceEquals(b, null) || b.m_destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
    }

    public sealed class GameObject : Object
    {
        internal static GameObject s_adding;
        internal List<Component> m_components = new List<Component>();
        private bool m_activeSelf = true;
        private Transform m_transform;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_transform = (Transform)AddComponent(typeof(Transform));
            ConsolePlayer.s_objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get { return m_activeSelf && !m_destroyed && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
        }
        /// <summary>Old name: reads activeInHierarchy, sets activeSelf.</summary>
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            List<Behaviour> before = EnabledBehaviours();
            m_activeSelf = value;
            foreach (Behaviour b in before) ConsolePlayer.Send(b, "OnDisable");
            foreach (Behaviour b in EnabledBehaviours()) { ConsolePlayer.Wake(b); ConsolePlayer.Send(b, "OnEnable"); }
        }

        /// <summary>Sets this object and every descendant active or inactive.</summary>
        public void SetActiveRecursively(bool value)
        {
            SetActive(value);
            foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.SetActiveRecursively(value);
        }

        private List<Behaviour> EnabledBehaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in ConsolePlayer.s_objects)
                if (go.activeInHierarchy && go.transform.IsUnder(m_transform))
                    foreach (Component c in go.m_components)
                        if (c is Behaviour && ((Behaviour)c).enabled) list.Add((Behaviour)c);
            return list;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>Creates the component; a behaviour on an active object gets Awake (and OnEnable) at once.</summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(TextMesh) && GetComponent<Renderer>() == null) AddComponent(typeof(MeshRenderer));
            GameObject prev = s_adding;
            s_adding = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { s_adding = prev; }
            m_components.Add(c);
            if (c is Behaviour && activeInHierarchy)
            {
                ConsolePlayer.Wake((Behaviour)c);
                if (((Behaviour)c).enabled && !c.m_destroyed) ConsolePlayer.Send(c, "OnEnable");
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components) if (c is T) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_components) if (c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>This object's components and its descendants', depth first.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        private void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_components) if (c is T) list.Add((T)(object)c);
            foreach (Transform child in m_transform.m_children) child.gameObject.Collect(list, includeInactive);
        }

        /// <summary>The active object with this name, or with this path of names ("a/b").</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject go in ConsolePlayer.s_objects)
            {
                if (!go.activeInHierarchy) continue;
                Transform t = go.m_transform;
                int i = path.Length - 1;
                while (i >= 0 && t != null && t.name == path[i]) { t = t.parent; i--; }
                if (i < 0) return go;
            }
            return null;
        }

        internal void DestroyTree()
        {
            if (m_destroyed) return;
            foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.DestroyTree();
            foreach (Component c in m_components.ToArray()) c.DestroyComponent();
            m_destroyed = true;
            m_transform.parent = null;
            ConsolePlayer.s_objects.Remove(this);
        }
    }

    public class Component : Object
    {
        private GameObject m_gameObject;

        protected Component() { m_gameObject = GameObject.s_adding; }

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject == null ? null : m_gameObject.transform; } }
        public override string name { get { return m_gameObject == null ? "" : m_gameObject.name; } set { if (m_gameObject != null) m_gameObject.name = value; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

        internal void DestroyComponent()
        {
            if (m_destroyed) return;
            if (this is Behaviour && m_gameObject.activeInHierarchy)
            {
                if (((Behaviour)this).enabled) ConsolePlayer.Send(this, "OnDisable");
                if (((Behaviour)this).m_awoken) ConsolePlayer.Send(this, "OnDestroy");
            }
            m_destroyed = true;
            m_gameObject.m_components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        private bool m_enabled = true;
        internal bool m_awoken, m_live, m_started;

        /// <summary>Disabled behaviours get no Start, Update or OnGUI; OnEnable/OnDisable follow changes.</summary>
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy && m_live)
                    ConsolePlayer.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout = true;

        /// <summary>Runs the routine up to its first yield now; the player resumes it each frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(this, routine);
            co.Step();
            if (!co.m_done) ConsolePlayer.s_coroutines.Add(co);
            return co;
        }

        public void StopCoroutine(Coroutine co) { if (co != null) co.m_done = true; }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in ConsolePlayer.s_coroutines) if (co.m_stack.Count > 0 && co.m_stack.ToArray()[co.m_stack.Count - 1] == routine) co.m_done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in ConsolePlayer.s_coroutines) if (co.m_owner == this) co.m_done = true;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    /// <summary>Position only: world position = parent's world position + localPosition (no rotation).</summary>
    public class Transform : Component, IEnumerable
    {
        private Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            if (worldPositionStays) position = world;
        }

        public Transform root { get { return m_parent == null ? this : m_parent.root; } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }

        /// <summary>The child with this name, or with this path of names ("a/b").</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.m_children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public bool IsChildOf(Transform p) { return IsUnder(p); }

        internal bool IsUnder(Transform p)
        {
            for (Transform t = this; t != null; t = t.m_parent) if (t == p) return true;
            return false;
        }

        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
    }

    public class YieldInstruction { }

    /// <summary>Waits the given seconds of Time.time (which advances a fixed step per frame).</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running routine; it may yield null, WaitForSeconds, a WWW, a Coroutine or a nested IEnumerator.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal double m_until;
        internal int m_frame = -1;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_stack.Push(routine); }

        internal bool Ready()
        {
            if (m_frame == Time.frameCount) return false;
            if (m_wait is WaitForSeconds) return Time.s_time >= m_until;
            if (m_wait is WWW) return ((WWW)m_wait).isDone;
            if (m_wait is Coroutine) return ((Coroutine)m_wait).m_done;
            return true;
        }

        internal void Step()
        {
            m_frame = Time.frameCount;
            m_wait = null;
            while (m_stack.Count > 0 && !m_done)
            {
                IEnumerator top = m_stack.Peek();
                if (!top.MoveNext()) { m_stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator) { m_stack.Push((IEnumerator)cur); continue; }
                m_wait = cur;
                if (cur is WaitForSeconds) m_until = Time.s_time + ((WaitForSeconds)cur).m_seconds;
                return;
            }
            m_done = true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
