// Stand-in for the Unity engine's UnityEngine.Object: names, null-equality of destroyed objects,
// Destroy, DontDestroyOnLoad and Instantiate (a clone of the object's tree, serialized fields copied,
// references inside the clone pointing into the clone).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_strName = "";
        internal bool m_isDestroyed;

        public virtual string name { get { return m_strName; } set { m_strName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.m_isDestroyed;
            bool bNull = (object)b == null || b.m_isDestroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && m_isDestroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_isKept = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }

        static Object Clone(Object original, Transform parent)
        {
            // A null original gives a blank placeholder here, while Unity throws an
            // ArgumentException for a null original.
            if (original == null)
            {
                GameObject blank = GameObject.Placeholder("New Game Object", parent);
                return blank;
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // An object that is neither a GameObject nor a Component comes back as the same
            // instance here, while Unity returns a new copy of it.
            if (source == null) return original;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CloneTree(source, parent, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            if (copy.activeInHierarchy) Engine.Activate(copy);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, parent, source.m_isPlaceholder, false);
            copy.m_activeSelf = source.m_activeSelf;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.m_components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.m_children.ToArray())
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).m_enabled = b.m_enabled;
            foreach (FieldInfo f in Engine.SerializedFields(from.GetType()))
            {
                object v = f.GetValue(from);
                if (v is IList list && (v.GetType().IsArray || v.GetType().IsGenericType))
                {
                    IList copyList = v.GetType().IsArray ? (IList)Array.CreateInstance(v.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(v.GetType());
                    for (int i = 0; i < list.Count; i++)
                    {
                        object e = list[i] != null && map.ContainsKey(list[i]) ? map[list[i]] : list[i];
                        if (copyList.IsFixedSize) copyList[i] = e; else copyList.Add(e);
                    }
                    v = copyList;
                }
                else if (v != null && map.ContainsKey(v)) v = map[v];
                // A field holding a plain object that is not part of the cloned tree keeps the
                // same reference, while Unity's serialization copies serializable class values.
                f.SetValue(to, v);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
}
