// Stand-in for Unity's UnityEngine.Events.UnityEvent family (Unity engine): the inspector's (persistent) listeners, then the runtime ones, invoked in order.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialized (Unity keeps only persistent ones), so a cloned event starts empty.
        [NonSerialized] private List<Delegate> m_Calls;

        private List<Delegate> Calls => m_Calls ??= new List<Delegate>();

        internal void AddCall(Delegate call)
        {
            if (call == null) throw new ArgumentNullException(nameof(call));
            Calls.Add(call);
        }

        // The inspector's links (an object's method, set by the host's builders through UnityEventTools): serialized, so a
        // clone keeps them, pointed at the cloned objects.
        [SerializeField] private List<Delegate> m_PersistentCalls;

        // The fixed argument the inspector gives each link (null: the link takes the event's own arguments).
        [SerializeField] private List<object> m_PersistentArguments;

        internal void AddPersistentCall(Delegate call, object argument = null)
        {
            (m_PersistentCalls ??= new List<Delegate>()).Add(call);
            (m_PersistentArguments ??= new List<object>()).Add(argument);
        }

        internal void RemoveCall(Delegate call)
        {
            // Unity removes every registration of the same method on the same target.
            Calls.RemoveAll(d => d.Method == call.Method && ReferenceEquals(d.Target, call.Target));
        }

        // A copy of the current listeners: those added while invoking run from the next Invoke.
        internal Delegate[] PrepareInvoke() => [.. (m_PersistentCalls ?? []).Select(Bind), .. m_Calls ?? []];

        private Delegate Bind(Delegate call, int i) =>
            m_PersistentArguments[i] is int argument ? new UnityAction(() => ((UnityAction<int>)call)(argument)) : call;

        public int GetPersistentEventCount() => m_PersistentCalls?.Count ?? 0;

        public void RemoveAllListeners() => m_Calls?.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent() { }

        public void AddListener(UnityAction call) => AddCall(call);

        public void RemoveListener(UnityAction call) => RemoveCall(call);

        public void Invoke()
        {
            foreach (Delegate call in PrepareInvoke()) ((UnityAction)call)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent() { }

        public void AddListener(UnityAction<T0> call) => AddCall(call);

        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);

        public void Invoke(T0 arg0)
        {
            // A link with the inspector's fixed argument (bound to it) takes no argument of the event
            foreach (Delegate call in PrepareInvoke())
                if (call is UnityAction bound) bound();
                else ((UnityAction<T0>)call)(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public UnityEvent() { }

        public void AddListener(UnityAction<T0, T1> call) => AddCall(call);

        public void RemoveListener(UnityAction<T0, T1> call) => RemoveCall(call);

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate call in PrepareInvoke()) ((UnityAction<T0, T1>)call)(arg0, arg1);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public UnityEvent() { }

        public void AddListener(UnityAction<T0, T1, T2> call) => AddCall(call);

        public void RemoveListener(UnityAction<T0, T1, T2> call) => RemoveCall(call);

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (Delegate call in PrepareInvoke()) ((UnityAction<T0, T1, T2>)call)(arg0, arg1, arg2);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public UnityEvent() { }

        public void AddListener(UnityAction<T0, T1, T2, T3> call) => AddCall(call);

        public void RemoveListener(UnityAction<T0, T1, T2, T3> call) => RemoveCall(call);

        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            foreach (Delegate call in PrepareInvoke()) ((UnityAction<T0, T1, T2, T3>)call)(arg0, arg1, arg2, arg3);
        }
    }
}
