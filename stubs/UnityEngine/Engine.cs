// Stand-in only: the Unity engine's player loop, which the host drives. It holds the scene's roots,
// runs the lifecycle (Awake, Start, Update, LateUpdate), InvokeRepeating and coroutines,
// ends destroyed objects at the end of each frame and advances Time by frames of 1/30 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        class InvokeEntry { public MonoBehaviour target; public string method; public float time; public float repeat; }

        static readonly List<GameObject> s_roots = new List<GameObject>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_pendingDestroy = new List<KeyValuePair<Object, float>>();

        /// <summary>Stand-in only: called once a frame after Update and coroutines (tweens hook in here).</summary>
        public static event Action OnFrame;

        /// <summary>Stand-in only: the scene's root objects, for the host's `show`.</summary>
        public static GameObject[] GetRoots() { return s_roots.ToArray(); }
        internal static void AddRoot(GameObject go) { if (!s_roots.Contains(go)) s_roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { s_roots.Remove(go); }

        /// <summary>Stand-in only: the object at PATH ("A/B"), found among the roots or made, with
        /// the missing segments, as placeholders (as the scene would have held it).</summary>
        public static GameObject FindOrMake(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            GameObject root = s_roots.Find(r => r.name == parts[0]) ?? GameObject.Placeholder(parts[0], null);
            return parts.Length == 1 ? root : root.transform.Find(string.Join("/", parts, 1, parts.Length - 1)).gameObject;
        }

        /// <summary>Stand-in only: runs one frame.</summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            List<Behaviour> all = new List<Behaviour>();
            foreach (GameObject root in s_roots.ToArray()) CollectActive(root, all);
            foreach (Behaviour b in all)
            {
                if (b.m_isStarted || b.m_isDestroyed || !b.isActiveAndEnabled) continue;
                b.m_isStarted = true;
                Call(b, "Start");
            }
            foreach (Behaviour b in all)
                if (b.m_isStarted && !b.m_isDestroyed && b.isActiveAndEnabled) Call(b, "Update");
            RunInvokes();
            foreach (Coroutine c in s_coroutines.ToArray()) Resume(c);
            s_coroutines.RemoveAll(c => c.m_isDone);
            try { OnFrame?.Invoke(); }
            catch (Exception e) { LogException(e); }
            foreach (Behaviour b in all)
                if (b.m_isStarted && !b.m_isDestroyed && b.isActiveAndEnabled) Call(b, "LateUpdate");
            EndOfFrame();
        }

        /// <summary>Stand-in only: runs frames for that many seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 0.0001);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Stand-in only: sends OnApplicationQuit to every behaviour.</summary>
        public static void Quit()
        {
            List<Behaviour> all = new List<Behaviour>();
            foreach (GameObject root in s_roots.ToArray()) CollectActive(root, all);
            foreach (Behaviour b in all) Call(b, "OnApplicationQuit");
        }

        /// <summary>Stand-in only: destroys every object and clears the loop (a fresh start, for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject root in s_roots.ToArray()) DestroyNow(root);
            s_roots.Clear(); s_invokes.Clear(); s_coroutines.Clear(); s_pendingDestroy.Clear();
            SceneManagement.SceneManager.Reset();
            Time.Reset();
        }

        static void CollectActive(GameObject go, List<Behaviour> list)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_components.ToArray())
                if (c is Behaviour b) list.Add(b);
            foreach (Transform child in go.transform.m_children.ToArray()) CollectActive(child.gameObject, list);
        }

        internal static void EndOfFrame()
        {
            float now = Time.time;
            foreach (KeyValuePair<Object, float> pair in s_pendingDestroy.ToArray())
            {
                if (pair.Value > now + 0.0001f) continue;
                s_pendingDestroy.Remove(pair);
                DestroyNow(pair.Key);
            }
            SceneManagement.SceneManager.LoadPending();
        }

        // ---- lifecycle ----

        static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

        internal static object Call(object target, string method)
        {
            Type type = target.GetType();
            string key = type.FullName + "." + method;
            if (!s_methods.TryGetValue(key, out MethodInfo info))
            {
                for (Type t = type; t != null && info == null; t = t.BaseType)
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                s_methods[key] = info;
            }
            if (info == null) return null;
            try { return info.Invoke(target, null); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        /// <summary>As Unity does, an exception in an engine callback is logged and the frame goes on.</summary>
        internal static void LogException(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || b.m_isAwake || b.m_isDestroyed) return;
            b.m_isAwake = true;
            // Only Awake is sent here. Unity also calls OnEnable right after Awake on an enabled
            // behaviour, and this loop never sends OnEnable or OnDisable.
            Call(b, "Awake");
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_components.ToArray()) Wake(c);
            foreach (Transform child in go.transform.m_children.ToArray()) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
                if (c is Behaviour b && b.m_isAwake && b.m_enabled) StopCoroutines(b);
            foreach (Transform child in go.transform.m_children.ToArray())
                if (child.gameObject.m_activeSelf) Deactivate(child.gameObject);
        }

        // ---- the inspector's part ----

        static readonly Dictionary<Type, List<FieldInfo>> s_serialized = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>The fields Unity serializes: public ones and [SerializeField] ones.</summary>
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            if (s_serialized.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            // Every public or [SerializeField] instance field counts here whatever its type. Unity
            // leaves out fields of types it cannot serialize, such as dictionaries.
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
            s_serialized[type] = list;
            return list;
        }

        /// <summary>Sets each null inspector field of a GameObject or Component type: the nearest
        /// ancestor holding that component, else the child named after the field (made if missing).
        /// A null string field is empty, as Unity's serializer leaves it.</summary>
        internal static void FillInspectorFields(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(string)) { f.SetValue(c, ""); continue; }
                if (f.IsDefined(typeof(HideInInspector), true)) continue;
                bool isObject = f.FieldType == typeof(GameObject);
                if (!isObject && !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
                object value = null;
                if (!isObject && f.FieldType != typeof(Transform))
                    for (Transform t = c.transform.parent; t != null && value == null; t = t.parent)
                        foreach (Component other in t.gameObject.m_components)
                            if (f.FieldType.IsInstanceOfType(other)) { value = other; break; }
                if (value == null)
                {
                    Transform child = c.transform.FindExisting(f.Name) ?? GameObject.Placeholder(f.Name, c.transform).transform;
                    value = isObject ? child.gameObject : (object)child.gameObject.GetComponent(f.FieldType);
                    if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
                }
                if (value != null) f.SetValue(c, value);
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj == null) return;
            s_pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_isDestroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.m_components.ToArray()) EndComponent(c);
                if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
                else s_roots.Remove(go);
                go.m_isDestroyed = true;
            }
            else if (obj is Component c && !(c is Transform))
            {
                EndComponent(c);
                c.gameObject.m_components.Remove(c);
            }
            else obj.m_isDestroyed = true;
        }

        static void EndComponent(Component c)
        {
            // Destroying here marks the component and stops its coroutines, but sends no OnDisable
            // or OnDestroy; Unity calls those on a behaviour that has been awakened.
            c.m_isDestroyed = true;
            if (c is MonoBehaviour mb) StopCoroutines(mb);
        }

        // ---- InvokeRepeating ----

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            s_invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + time, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.target.m_isDestroyed) { s_invokes.Remove(e); continue; }
                if (e.time > Time.time + 0.0001f) continue;
                e.time += e.repeat;
                Call(e.target, e.method);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { m_pOwner = owner, m_pRoutine = routine };
            s_coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(Behaviour owner)
        {
            foreach (Coroutine c in s_coroutines)
                if (c.m_pOwner == (object)owner) c.m_isDone = true;
        }

        static void Resume(Coroutine c)
        {
            if (c.m_isDone || c.m_pOwner.m_isDestroyed) { c.m_isDone = true; return; }
            if (Time.frameCount < c.m_iResumeFrame) return;
            try { c.m_isDone = !c.m_pRoutine.MoveNext(); }
            catch (Exception e) { LogException(e); c.m_isDone = true; }
            // The yielded value in Current is never read, so every yield waits exactly one frame
            // and Unity's yield instructions have no effect. For example, a routine that yields
            // WaitForSeconds(1) resumes on the next Step here, not after 30 frames.
            c.m_iResumeFrame = Time.frameCount + 1;
        }
    }
}
