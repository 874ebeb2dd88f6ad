// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (InvokeRepeating,
// coroutines), stepped by the stand-in's frame loop (Engine).
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(System.Type type) { return m_gameObject.GetComponent(type); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_enabled = true;
        internal bool m_isAwake;
        internal bool m_isStarted;

        /// <summary>
        /// Setting enabled here only stores the flag. Unity also calls OnEnable or OnDisable when
        /// the flag changes on an active object, and this stub never does.
        /// </summary>
        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isActiveAndEnabled { get { return m_enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_pOwner;
        internal IEnumerator m_pRoutine;
        internal bool m_isDone;
        internal int m_iResumeFrame;
    }
}
