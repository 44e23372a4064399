// Stand-in for Unity's coroutines and yield instructions (Unity engine): Coroutine, WaitForSeconds, WaitUntil... resumed by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double m_WaitUntilTime = -1;

        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntilTime < 0) m_WaitUntilTime = Time.realtimeSinceStartupAsDouble + waitTime;
                bool wait = Time.realtimeSinceStartupAsDouble < m_WaitUntilTime;
                if (!wait) m_WaitUntilTime = -1;
                return wait;
            }
        }

        public override void Reset() { m_WaitUntilTime = -1; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, NextFrame, Seconds, Custom, Routine, Async, EndOfFrame, Fixed }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly string m_MethodName;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Wait m_Wait;
        double m_WaitUntil;
        int m_WaitFrame;
        Frames.Phase m_WaitPhase;
        long m_WaitFixed;
        object m_WaitObj;
        bool m_Running;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            m_Owner = owner;
            m_Root = root;
            m_MethodName = methodName;
            m_Stack.Push(root);
        }

        internal void Stop()
        {
            if (m_Done) return;
            Finish();
        }

        void Finish()
        {
            m_Done = true;
            m_Stack.Clear();
            m_Owner.m_Coroutines.Remove(this);
            Scheduler.Running.Remove(this);
            // coroutines that wait on this one go on at once
            foreach (Coroutine c in Scheduler.Running.ToArray())
                if (!c.m_Done && c.m_Wait == Wait.Routine && ReferenceEquals(c.m_WaitObj, this)) c.Advance();
        }

        /// <summary>Whether the wait is over in this phase of the frame.</summary>
        internal bool Ready(Frames.Phase phase)
        {
            if (m_Done || m_Running) return false;
            int frame = Time.frameCount;
            switch (m_Wait)
            {
                case Wait.None:
                    return phase == Frames.Phase.Coroutines;
                case Wait.NextFrame:
                    return phase == Frames.Phase.Coroutines && frame > m_WaitFrame;
                case Wait.Seconds:
                    return phase == Frames.Phase.Coroutines && frame > m_WaitFrame && Time.timeAsDouble >= m_WaitUntil;
                case Wait.Custom:
                    if (phase != Frames.Phase.Coroutines || frame <= m_WaitFrame) return false;
                    try { return !((CustomYieldInstruction)m_WaitObj).keepWaiting; }
                    catch (Exception e) { Debug.LogException(e, m_Owner); Stop(); return false; }
                case Wait.Routine:
                    return phase == Frames.Phase.Coroutines && ((Coroutine)m_WaitObj).m_Done;
                case Wait.Async:
                    return phase == Frames.Phase.Coroutines && ((AsyncOperation)m_WaitObj).isDone;
                case Wait.EndOfFrame:
                    return phase == Frames.Phase.EndOfFrame && (frame > m_WaitFrame || m_WaitPhase < Frames.Phase.EndOfFrame);
                case Wait.Fixed:
                    return phase == Frames.Phase.Fixed && Frames.FixedStepCount > m_WaitFixed;
            }
            return false;
        }

        /// <summary>Runs the routine until it yields something to wait for, or ends.</summary>
        internal void Advance()
        {
            if (m_Done || m_Running) return;
            m_Running = true;
            try
            {
                while (true)
                {
                    if (m_Owner.m_Destroyed)
                    {
                        Finish();
                        return;
                    }
                    IEnumerator top = m_Stack.Peek();
                    bool moved;
                    try
                    {
                        moved = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e, m_Owner);
                        Finish();
                        return;
                    }
                    if (m_Done) return; // stopped from inside
                    if (!moved)
                    {
                        m_Stack.Pop();
                        if (m_Stack.Count == 0)
                        {
                            m_Running = false;
                            Finish();
                            return;
                        }
                        continue;
                    }
                    if (SetWait(top.Current)) return;
                }
            }
            finally
            {
                m_Running = false;
            }
        }

        /// <summary>Records what the routine waits for; false when it goes on at once.</summary>
        bool SetWait(object y)
        {
            m_WaitFrame = Time.frameCount;
            m_WaitPhase = Frames.CurrentPhase;
            m_WaitObj = y;
            switch (y)
            {
                case null:
                    m_Wait = Wait.NextFrame;
                    return true;
                case WaitForSeconds ws:
                    m_Wait = Wait.Seconds;
                    m_WaitUntil = Time.timeAsDouble + ws.m_Seconds;
                    return true;
                case WaitForEndOfFrame _:
                    m_Wait = Wait.EndOfFrame;
                    return true;
                case WaitForFixedUpdate _:
                    m_Wait = Wait.Fixed;
                    m_WaitFixed = Frames.FixedStepCount;
                    return true;
                case CustomYieldInstruction cy:
                    m_Wait = Wait.Custom;
                    bool keep;
                    try { keep = cy.keepWaiting; }
                    catch (Exception e) { Debug.LogException(e, m_Owner); Finish(); return true; }
                    return keep;
                case Coroutine c:
                    if (c.m_Done || ReferenceEquals(c, this)) return false;
                    m_Wait = Wait.Routine;
                    return true;
                case AsyncOperation op:
                    if (op.isDone) return false;
                    m_Wait = Wait.Async;
                    return true;
                case IEnumerator nested:
                    m_Stack.Push(nested);
                    return false;
                default:
                    m_Wait = Wait.NextFrame;
                    return true;
            }
        }
    }

    /// <summary>The running coroutines and pending Invoke calls, driven by Frames.</summary>
    internal static class Scheduler
    {
        internal static readonly List<Coroutine> Running = new List<Coroutine>();

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string name;
            public double due;
            public float repeat;
            public bool cancelled;
        }

        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

        internal static void Resume(Frames.Phase phase)
        {
            foreach (Coroutine c in Running.ToArray())
                if (c.Ready(phase)) c.Advance();
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
        {
            if (owner == null) return;
            s_Invokes.Add(new InvokeEntry { owner = owner, name = name, due = Time.timeAsDouble + Math.Max(0f, time), repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (ReferenceEquals(e.owner, owner) && (name == null || e.name == name)) e.cancelled = true;
            s_Invokes.RemoveAll(e => e.cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (!e.cancelled && ReferenceEquals(e.owner, owner) && (name == null || e.name == name)) return true;
            return false;
        }

        internal static void RunInvokes()
        {
            double now = Time.timeAsDouble;
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                int guard = 0;
                while (!e.cancelled && e.due <= now && guard++ < 1000)
                {
                    if (e.owner.m_Destroyed)
                    {
                        e.cancelled = true;
                        break;
                    }
                    if (e.repeat > 0f) e.due += e.repeat;
                    else e.cancelled = true;
                    System.Reflection.MethodInfo m = Messages.FindMessage(e.owner.GetType(), e.name);
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
                        e.cancelled = true;
                        break;
                    }
                    Messages.Invoke(e.owner, m, null);
                }
            }
            s_Invokes.RemoveAll(e => e.cancelled);
        }

        internal static void Reset()
        {
            Running.Clear();
            s_Invokes.Clear();
        }
    }
}
