// Stand-in for Unity's UnityEngine.Events.UnityEvent classes (the engine is not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        // Listeners added at run time are not copied by Instantiate, as in Unity.
        static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> listeners = new ConditionalWeakTable<UnityEventBase, List<Delegate>>();
        List<Delegate> calls => listeners.GetOrCreateValue(this);
        public void RemoveAllListeners() => calls.Clear();
        public int GetListenerCount() => calls.Count;
        protected void Add(Delegate d) { if (d != null) calls.Add(d); }
        protected void Remove(Delegate d) { int i = calls.LastIndexOf(d); if (i >= 0) calls.RemoveAt(i); }
        internal List<UnityAction> persistent = new List<UnityAction>(); // calls set by a scene or prefab placeholder (their arguments fixed there): a field, so Instantiate copies them as Unity does
        protected Delegate[] Snapshot() => persistent.Concat(calls).ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (UnityAction c in Snapshot()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 a) { foreach (Delegate c in Snapshot()) if (c is UnityAction p) p(); else ((UnityAction<T0>)c)(a); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 a, T1 b) { foreach (UnityAction<T0, T1> c in Snapshot()) c(a, b); }
    }
}
