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
            // Destruction happens at once here: the object compares equal to null and leaves the
            // object list straight away, unlike Unity, which delays the actual destruction until
            // after the current Update loop.
            if (obj is GameObject) ((GameObject)obj).DestroyTree();
            else if (obj is Component) ((Component)obj).DestroyComponent();
            else if (obj != null) obj.m_destroyed = true;
        }

        /// <summary>The first component of that type on an active object (disabled components count).</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in ConsolePlayer.s_objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components)
                        if (c is T) return (T)(object)c;
            return null;
        }

        /// <summary>Like the engine, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.m_destroyed, bn = ReferenceEquals(b, null) || b.m_destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public sealed class GameObject : Object
    {
        internal static GameObject s_adding;
        internal List<Component> m_components = new List<Component>();
        private bool m_activeSelf = true;
        private Transform m_transform;

        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_transform = (Transform)AddComponent(typeof(Transform));
            ConsolePlayer.s_objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return m_transform; } }
        public bool activeInHierarchy
        {
            get { return m_activeSelf && !m_destroyed && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            m_activeSelf = value;
            foreach (Behaviour b in EnabledBehaviours()) ConsolePlayer.Wake(b);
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

        /// <summary>Creates the component; a behaviour on an active object gets Awake at once.</summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(TextMesh) && GetComponent<Renderer>() == null) AddComponent(typeof(MeshRenderer));
            GameObject prev = s_adding;
            s_adding = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { s_adding = prev; }
            m_components.Add(c);
            if (c is Behaviour) ConsolePlayer.Wake((Behaviour)c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components) if (c is T) return (T)(object)c;
            return default(T);
        }

        /// <summary>This object's components and its active descendants', depth first.</summary>
        internal List<T> GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            Collect(list);
            return list;
        }

        private void Collect<T>(List<T> list)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in m_components) if (c is T) list.Add((T)(object)c);
            foreach (Transform child in m_transform.m_children) child.gameObject.Collect(list);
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
        public override string name { get { return m_gameObject == null ? "" : m_gameObject.name; } set { if (m_gameObject != null) m_gameObject.name = value; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }

        internal void DestroyComponent()
        {
            m_destroyed = true;
            m_gameObject.m_components.Remove(this);
        }
    }

    /// <summary>
    /// enabled is a plain field in this stub, so switching it runs no OnEnable or OnDisable, unlike
    /// Unity, where enabled is a property whose change calls them.
    /// </summary>
    public class Behaviour : Component
    {
        internal bool m_awoken, m_started;

        /// <summary>Disabled behaviours get no Start, Update or OnGUI.</summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield now; the player resumes it each frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(this, routine);
            co.Step();
            if (!co.m_done) ConsolePlayer.s_coroutines.Add(co);
            return co;
        }
    }

    /// <summary>Position only: world position = parent's world position + local position (no rotation).</summary>
    public class Transform : Component
    {
        private Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();

        private Vector3 m_local;

        public Vector3 position
        {
            get { return m_parent == null ? m_local : m_parent.position + m_local; }
            set { m_local = m_parent == null ? value : value - m_parent.position; }
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            if (worldPositionStays) position = world;
        }

        internal bool IsUnder(Transform p)
        {
            for (Transform t = this; t != null; t = t.m_parent) if (t == p) return true;
            return false;
        }
    }

    /// <summary>A running routine; it may yield null (the next frame) or a WWW (until it is done).</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour m_owner;
        private IEnumerator m_routine;
        private int m_frame = -1;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_routine = routine; }

        internal bool Ready()
        {
            WWW www = m_routine.Current as WWW;
            return m_frame != Time.frameCount && (www == null || www.isDone);
        }

        internal void Step()
        {
            m_frame = Time.frameCount;
            if (!m_routine.MoveNext()) m_done = true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
