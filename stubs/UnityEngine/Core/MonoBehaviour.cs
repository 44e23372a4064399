// Stand-in for Unity's UnityEngine.MonoBehaviour (Unity engine): scripts with coroutines, Invoke and print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines are kept both in m_Coroutines, per behaviour, and in Scheduler.Running, and each
    /// one runs its first step inside StartCoroutine. Invoke, CancelInvoke and IsInvoking pass
    /// straight to Scheduler.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        public bool useGUILayout { get; set; } = true;
        public bool runInEditMode { get; set; }

        public static void print(object message) => Debug.Log(message);

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine) => Start(routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null, false);
        public Coroutine StartCoroutine(string methodName, object value) => StartCoroutine(methodName, value, true);

        [Obsolete]
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);

        Coroutine StartCoroutine(string methodName, object value, bool hasValue)
        {
            foreach (MethodInfo m in Messages.Find(GetType(), methodName))
            {
                if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
                ParameterInfo[] ps = m.GetParameters();
                object[] args;
                if (ps.Length == 0) args = null;
                else if (ps.Length == 1) args = new object[] { hasValue ? value : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
                else continue;
                if (!CanStartCoroutine()) return null;
                IEnumerator routine;
                try
                {
                    routine = (IEnumerator)m.Invoke(this, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e, this);
                    return null;
                }
                return Start(routine, methodName);
            }
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        bool CanStartCoroutine()
        {
            if (m_Destroyed || m_GameObject == null) return false;
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return false;
            }
            return true;
        }

        Coroutine Start(IEnumerator routine, string methodName)
        {
            // A null routine logs an error and returns null here, unlike Unity, which throws a
            // NullReferenceException.
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }
            if (!CanStartCoroutine()) return null;
            Coroutine c = new Coroutine(this, routine, methodName);
            m_Coroutines.Add(c);
            Scheduler.Running.Add(c);
            c.Advance();
            return c;
        }

        internal void StartCoroutineFromMessage(IEnumerator routine)
        {
            if (CanStartCoroutine()) Start(routine, null);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null) return;
            foreach (Coroutine c in m_Coroutines.ToArray())
                if (ReferenceEquals(c.m_Root, routine)) c.Stop();
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null || routine.m_Owner != this) return;
            routine.Stop();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in m_Coroutines.ToArray())
                if (c.m_MethodName == methodName) c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_Coroutines.ToArray()) c.Stop();
        }

        // ---- Invoke ----
        public void Invoke(string methodName, float time) => Scheduler.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0f) throw new UnityException("Invoke repeat rate has to be larger than 0.00001F");
            Scheduler.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke() => Scheduler.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Scheduler.CancelInvoke(this, methodName ?? "");
        public bool IsInvoking() => Scheduler.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => Scheduler.IsInvoking(this, methodName ?? "");
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }
}
