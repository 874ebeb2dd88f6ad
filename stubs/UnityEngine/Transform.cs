// Stand-in for the Unity engine's Transform: the hierarchy and local position and scale. Find makes
// a missing path segment as a blank, active child (a placeholder), as the scene would have held it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        public Transform parent { get { return m_parent; } }
        public Transform root { get { return m_parent == null ? this : m_parent.root; } }
        public int childCount { get { return m_children.Count; } }
        /// <summary>On a placeholder, a child the scene would have held at that index is made blank.</summary>
        public Transform GetChild(int index)
        {
            while (gameObject.m_isPlaceholder && index >= m_children.Count && index >= 0)
                GameObject.Placeholder("Child" + m_children.Count, this);
            return m_children[index];
        }
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
        public void SetSiblingIndex(int index) { if (m_parent != null) { m_parent.m_children.Remove(this); m_parent.m_children.Insert(System.Math.Min(index, m_parent.m_children.Count), this); } }

        internal void SetParentRaw(Transform newParent)
        {
            if (m_parent != null) m_parent.m_children.Remove(this);
            else Engine.RemoveRoot(gameObject);
            m_parent = newParent;
            if (newParent != null)
            {
                newParent.m_children.Add(this);
                gameObject.m_isAsset = newParent.gameObject.m_isAsset;
            }
            else if (!gameObject.m_isAsset) Engine.AddRoot(gameObject);
        }

        internal Transform FindExisting(string childName)
        {
            foreach (Transform child in m_children)
                if (child.gameObject.name == childName) return child;
            return null;
        }

        /// <summary>The child at that path ("A/B"); a missing segment is made as a placeholder.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                t = t.FindExisting(part) ?? GameObject.Placeholder(part, t).transform;
            return t;
        }
    }
}
