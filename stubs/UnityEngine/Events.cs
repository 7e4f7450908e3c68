// Stand-in for the game engine's events (UnityEngine.Events), which can't be had here:
// listeners added in code, called in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        private readonly List<Delegate> _listeners = new List<Delegate>();
        protected void Add(Delegate listener) => _listeners.Add(listener);
        protected Delegate[] Listeners => _listeners.ToArray();
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() { foreach (UnityAction l in Listeners) l(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> l in Listeners) l(arg0); }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> l in Listeners) l(arg0, arg1); }
    }
}
