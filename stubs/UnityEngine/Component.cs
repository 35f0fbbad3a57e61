// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity is not here; plain C#, no
// rendering). Messages (Awake, OnEnable, Start, Update, ...) are found by name and sent by the
// stand-in Engine; coroutines and Invoke/InvokeRepeating run in its frame loop (Engine.Step).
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
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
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

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }

        /// <summary>Calls the method (by name, no parameters) once after time seconds of game time.</summary>
        public void Invoke(string methodName, float time)
        {
            Invokes.Add(this, methodName, time, -1f);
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

        public void CancelInvoke()
        {
            Invokes.Cancel(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Invokes.Cancel(this, methodName);
        }

        public bool IsInvoking()
        {
            return Invokes.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return Invokes.IsInvoking(this, methodName);
        }

        /// <summary>Writes to standard error, like Debug.Log.</summary>
        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
