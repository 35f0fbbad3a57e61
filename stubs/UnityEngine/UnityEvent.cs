// Stand-in for UnityEngine.Events (Unity is not here; plain C#): UnityAction delegates and
// UnityEvent / UnityEvent<T0> / UnityEvent<T0, T1> with runtime listeners only (no persistent,
// Inspector-made calls). Instantiate copies an event with its listeners pointed at the clone.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> m_Listeners = new List<Delegate>();

        protected void AddDelegate(Delegate listener)
        {
            if (listener != null)
            {
                m_Listeners.Add(listener);
            }
        }

        // The listeners at the time of the call, so listeners may add or remove listeners while invoked.
        protected Delegate[] GetListeners()
        {
            return m_Listeners.ToArray();
        }

        // For Instantiate: this event's listeners, each passed through remap, replace the target's.
        internal void CopyListenersTo(UnityEventBase target, Func<Delegate, Delegate> remap)
        {
            target.m_Listeners.Clear();
            foreach (Delegate listener in m_Listeners)
            {
                target.m_Listeners.Add(remap(listener));
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddDelegate(call); }

        /// <summary>Calls the listeners in the order they were added.</summary>
        public void Invoke()
        {
            foreach (Delegate listener in GetListeners())
            {
                ((UnityAction)listener)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddDelegate(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate listener in GetListeners())
            {
                ((UnityAction<T0>)listener)(arg0);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddDelegate(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate listener in GetListeners())
            {
                ((UnityAction<T0, T1>)listener)(arg0, arg1);
            }
        }
    }
}
