// Stand-in for the Unity engine's GameObject. Scenes and prefabs are not written: a placeholder
// (a child that Transform.Find made, a prefab that Resources.Load made, a field's blank child, or
// a clone of one of those) adds a missing concrete component when GetComponent asks for it, as the
// prefab would have carried it. Objects made with `new GameObject` add nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_isPlaceholder;
        internal bool m_isAsset;
        internal bool m_isKept;
        Transform m_transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null, false, false) { }

        internal GameObject(string name, Transform parent, bool placeholder, bool asset)
        {
            this.name = name;
            m_isPlaceholder = placeholder;
            m_isAsset = asset || (parent != null && parent.gameObject.m_isAsset);
            m_transform = new Transform();
            Attach(m_transform);
            if (parent != null) m_transform.SetParentRaw(parent);
            else if (!m_isAsset) Engine.AddRoot(this);
        }

        internal static GameObject Placeholder(string name, Transform parent)
        {
            return new GameObject(name, parent, true, false);
        }

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get { return m_activeSelf && !m_isAsset && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool before = activeInHierarchy;
            m_activeSelf = value;
            bool after = activeInHierarchy;
            if (!before && after) Engine.Activate(this);
            else if (before && !after) Engine.Deactivate(this);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c)) return c;
            if (m_isPlaceholder && type.IsClass && !type.IsAbstract && typeof(Component).IsAssignableFrom(type))
                return AddComponent(type);
            // A type that is neither a Component nor an interface gives null here, while Unity
            // throws an ArgumentException for it.
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.m_isAsset) return;
            foreach (Component c in go.m_components)
                if (c is T t) list.Add(t);
            foreach (Transform child in go.transform.m_children)
                Collect(child.gameObject, includeInactive, list);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.FillInspectorFields(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        /// <summary>Finds an active object by name, or by a path of names from a root ("A/B").</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split('/');
                foreach (GameObject root in Engine.GetRoots())
                {
                    if (root.name != parts[0] || !root.activeInHierarchy) continue;
                    Transform t = root.transform;
                    for (int i = 1; i < parts.Length && t != null; i++) t = t.FindExisting(parts[i]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject root in Engine.GetRoots())
            {
                GameObject found = FindByName(root, name);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindByName(GameObject go, string name)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == name) return go;
            foreach (Transform child in go.transform.m_children)
            {
                GameObject found = FindByName(child.gameObject, name);
                if (found != null) return found;
            }
            return null;
        }
    }
}
