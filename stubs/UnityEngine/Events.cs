// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners.
// Invoke calls the listeners in the order they were added; each runs through PlayerLoop.Guard, so
// an exception in one is logged and the others still run, as a UI listener's would in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        internal void Add(Delegate d) { if (d != null) listeners.Add(d); }
        internal void InvokeAll(Action<Delegate> call)
        {
            foreach (Delegate d in listeners.ToArray()) PlayerLoop.Guard(() => call(d));
        }

        public void RemoveAllListeners() { listeners.Clear(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void Invoke() { InvokeAll(d => ((UnityAction)d)()); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0) { InvokeAll(d => ((UnityAction<T0>)d)(arg0)); }
    }
}
