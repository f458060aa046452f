// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent): runtime listeners only, never cloned.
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
        // Not serialized, so Instantiate leaves the clone's listeners empty.
        [NonSerialized] private List<Delegate> _listeners;

        protected void Add(Delegate listener)
        {
            if (listener != null)
            {
                (_listeners ??= new List<Delegate>()).Add(listener);
            }
        }

        protected void Remove(Delegate listener)
        {
            _listeners?.Remove(listener);
        }

        // A copy, so listeners may add or remove listeners while the event runs.
        protected Delegate[] Listeners => _listeners == null ? Array.Empty<Delegate>() : _listeners.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);

        public void Invoke()
        {
            foreach (Delegate d in Listeners)
            {
                ((UnityAction)d)();
            }
        }
    }

    /// <summary>
    /// Unlike Unity's, the one- and two-argument events have no RemoveListener, and no event has
    /// RemoveAllListeners.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Listeners)
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate d in Listeners)
            {
                ((UnityAction<T0, T1>)d)(arg0, arg1);
            }
        }
    }
}
