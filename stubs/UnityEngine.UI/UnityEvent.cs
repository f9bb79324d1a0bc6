// Stand-in for UnityEngine.Events (Unity engine): UnityAction delegates and UnityEvent listener lists, invoked in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // Listeners set in the Inspector: called first and kept by RemoveAllListeners.
        private readonly List<Delegate> persistentCalls = new List<Delegate>();
        // Listeners added by scripts: not copied by Instantiate.
        [NonSerialized]
        private readonly List<Delegate> runtimeCalls = new List<Delegate>();

        protected void AddCall(Delegate call, bool persistent)
        {
            (persistent ? persistentCalls : runtimeCalls).Add(call);
        }

        protected Delegate[] GetCalls()
        {
            Delegate[] calls = new Delegate[persistentCalls.Count + runtimeCalls.Count];
            persistentCalls.CopyTo(calls, 0);
            runtimeCalls.CopyTo(calls, persistentCalls.Count);
            return calls;
        }

        public void RemoveAllListeners()
        {
            runtimeCalls.Clear();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call, false);
        }

        // Stand-in's own: what a scene wires in the Inspector (survives RemoveAllListeners).
        public void AddPersistentListener(UnityAction call)
        {
            AddCall(call, true);
        }

        public void Invoke()
        {
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction)call)();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        // Stand-in's own: what a scene wires in the Inspector (survives RemoveAllListeners).
        public void AddPersistentListener(UnityAction<T0> call)
        {
            AddCall(call, true);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
