// Stand-in for the engine's GameObject: a plain replacement so the game's code runs; no rendering/audio.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds a GameObject's component list and Transform, with activity derived from the activeSelf
    /// chain, component lookup done by walking the list or the Transform tree, and SendMessage
    /// dispatched through Runtime to each MonoBehaviour not yet destroyed.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset; // a Resources template or a clone being built: no lifecycle, not in the scene
        public int layer { get; set; }

        public GameObject(string name) : this(name, Runtime.s_BuildingAsset) { }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Transform = new Transform();
            Attach(m_Transform);
            if (!asset) Runtime.Register(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => !m_Destroyed && !m_IsAsset && m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy);
        // Active by the activeSelf chain alone (templates included): what GetComponentsInChildren filters on.
        internal bool ActiveInTree => m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.ActiveInTree);

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            if (before != activeInHierarchy) Runtime.SyncTree(this);
        }

        void Attach(Component c) { c.m_GameObject = this; m_Components.Add(c); }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return m_Transform;
            if (type == typeof(RectTransform))
            {
                if (m_Transform is RectTransform rt) return rt;
                var n = new RectTransform();
                n.TakeOver(m_Transform);
                m_Components[m_Components.IndexOf(m_Transform)] = n;
                n.m_GameObject = this;
                m_Transform.m_Destroyed = true;
                m_Transform = n;
                return n;
            }
            // [RequireComponent]: templates built from data list their components themselves, only the
            // RectTransform (which replaces the Transform) is added for them too.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                var req = r.m_Type0;
                if (req != null && !req.IsAbstract && (!m_IsAsset || req == typeof(RectTransform)) && GetComponent(req) == null) AddComponent(req);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb) Runtime.AddBehaviour(mb);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in m_Components) if (c is T t) return t; return default; }
        internal Component GetComponent(Type type) { foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in m_Components) if (c is T t) l.Add(t); return l.ToArray(); }
        public T GetComponentInChildren<T>() { var a = GetComponentsInChildren<T>(false); return a.Length > 0 ? a[0] : default; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(this, includeInactive, l);
            return l.ToArray();
        }
        static void Collect<T>(GameObject go, bool inactive, List<T> l)
        {
            if (!inactive && !go.ActiveInTree) return;
            foreach (var c in go.m_Components) if (c is T t) l.Add(t);
            foreach (var ch in go.m_Transform.m_Children) Collect(ch.m_GameObject, inactive, l);
        }
        /// <summary>
        /// Parents that are inactive are searched too in this stub, unlike Unity, whose
        /// GetComponentInParent skips inactive GameObjects unless includeInactive is true.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
                foreach (var c in t.m_GameObject.m_Components) if (c is T r) return r;
            return default;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (var c in m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed) found |= Runtime.SendMessageTo(mb, methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
