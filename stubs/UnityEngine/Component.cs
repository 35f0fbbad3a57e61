// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity is not here; plain C#, no
// rendering). Messages (Awake, OnEnable, Start, Update, ...) are found by name and sent by the
// stand-in Engine; coroutines and InvokeRepeating run in its frame loop (Engine.Step).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject == null ? null : m_GameObject.m_Transform; } }

        internal override string GetName() { return m_GameObject == null ? "" : m_GameObject.name; }
        internal override void SetName(string value)
        {
            if (m_GameObject != null)
            {
                m_GameObject.name = value;
            }
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        // True while OnEnable has been sent and OnDisable not since (enabled and active in the hierarchy).
        internal bool m_IsLive;
        internal bool m_Started;
        internal bool m_PendingStart;

        /// <summary>
        /// Turning it off sends OnDisable and stops Update (coroutines and invokes go on, as in
        /// Unity); turning it on, on an active object, sends OnEnable.
        /// </summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (m_Destroyed || m_GameObject == null)
                {
                    return;
                }
                if (value)
                {
                    if (m_GameObject.activeInHierarchy)
                    {
                        Engine.ActivateComponent(this);
                    }
                }
                else if (m_IsLive)
                {
                    Engine.DisableBehaviour(this);
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_IsLive; } }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine at once up to its first yield; the rest runs in Engine.Step.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }

        /// <summary>Calls the method after time seconds, then every repeatRate seconds of game time.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 1E-05f && repeatRate != 0f)
            {
                throw new ArgumentException("Invoke repeat rate has to be larger than 0.00001F)");
            }
            Invokes.Add(this, methodName, time, repeatRate == 0f ? -1f : repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            Invokes.Cancel(this, methodName);
        }

        /// <summary>Writes to standard error, like Debug.Log.</summary>
        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
