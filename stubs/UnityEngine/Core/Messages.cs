// Stand-in for Unity's script message dispatch (Unity engine): finds Awake/Update/... and SendMessage targets by reflection, cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>The methods with that name on the type and its bases (most derived first), instance, any visibility.</summary>
        internal static MethodInfo[] Find(Type type, string name)
        {
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
                List<MethodInfo> list = new List<MethodInfo>();
                HashSet<MethodInfo> seenBase = new HashSet<MethodInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(Flags))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition) continue;
                        MethodInfo b = m.IsVirtual ? m.GetBaseDefinition() : m;
                        if (m.IsVirtual && !seenBase.Add(b)) continue; // an override was already found
                        list.Add(m);
                    }
                }
                found = list.ToArray();
                s_Cache[(type, name)] = found;
                return found;
            }
        }

        /// <summary>The parameterless message (Awake, Update...) of the type, or null.</summary>
        internal static MethodInfo FindMessage(Type type, string name)
        {
            foreach (MethodInfo m in Find(type, name))
                if (m.GetParameters().Length == 0) return m;
            return null;
        }

        internal static bool Has(object target, string name) => FindMessage(target.GetType(), name) != null;

        /// <summary>Calls a parameterless message; exceptions are printed like Unity's console and swallowed.
        /// An IEnumerator result on a MonoBehaviour runs as a coroutine. Returns whether the method exists.</summary>
        internal static bool Call(object target, string name)
        {
            MethodInfo m = FindMessage(target.GetType(), name);
            if (m == null) return false;
            Invoke(target, m, null);
            return true;
        }

        internal static void Invoke(object target, MethodInfo m, object[] args)
        {
            object result;
            try
            {
                result = m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target as Object);
                return;
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e, target as Object);
                return;
            }
            if (result is IEnumerator routine && target is MonoBehaviour mb)
                mb.StartCoroutineFromMessage(routine);
        }

        /// <summary>SendMessage on one object: calls the method with that name taking no argument or one compatible argument.</summary>
        internal static bool Send(object target, string name, object value, bool hasValue)
        {
            foreach (MethodInfo m in Find(target.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    Invoke(target, m, null);
                    return true;
                }
                if (ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    if (value == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(value))
                    {
                        Invoke(target, m, new object[] { value });
                        return true;
                    }
                    if (!hasValue)
                    {
                        Invoke(target, m, new object[] { pt.IsValueType ? Activator.CreateInstance(pt) : null });
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
