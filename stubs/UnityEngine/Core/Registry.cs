// Stand-in for Unity's object bookkeeping (Unity engine): the live GameObjects and Behaviours that Find and the frame loop walk.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Registry
    {
        /// <summary>Every live GameObject (scene objects and prefab assets), in creation order.</summary>
        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        /// <summary>Every live Behaviour attached to a GameObject, in creation order (the frame loop walks it).</summary>
        internal static readonly List<Behaviour> Behaviours = new List<Behaviour>();

        /// <summary>Removes by reference (Object.Equals treats every destroyed object as equal to null).</summary>
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        internal static bool InScene(GameObject go) => !go.m_Destroyed && !go.IsAssetOrBuilding;

        /// <summary>Live scene objects of the type: GameObjects, Components on them, then assets such as ScriptableObjects.</summary>
        internal static IEnumerable<Object> Find(Type type, bool includeInactive)
        {
            if (type == null) yield break;
            GameObject[] gos = GameObjects.ToArray();
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                foreach (GameObject go in gos)
                    if (InScene(go) && (includeInactive || go.activeInHierarchy)) yield return go;
            }
            bool comps = type.IsInterface || typeof(Component).IsAssignableFrom(type) || type.IsAssignableFrom(typeof(Component));
            if (comps)
            {
                foreach (GameObject go in gos)
                {
                    if (!InScene(go) || !(includeInactive || go.activeInHierarchy)) continue;
                    foreach (Component c in go.m_Components.ToArray())
                        if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                foreach (Object o in Object.s_Assets.ToArray())
                    if (!o.m_Destroyed && type.IsInstanceOfType(o)) yield return o;
            }
        }

        /// <summary>All live objects of the type, inactive ones and assets (prefabs) included.</summary>
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in GameObjects.ToArray())
            {
                if (go.m_Destroyed) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
            foreach (Object o in Object.s_Assets.ToArray())
                if (!o.m_Destroyed && type.IsInstanceOfType(o)) yield return o;
        }

        /// <summary>Live components of type T on scene objects (active or not); for the other stand-in areas.</summary>
        internal static List<T> Components<T>(bool includeInactive) where T : class
        {
            List<T> list = new List<T>();
            foreach (GameObject go in GameObjects.ToArray())
            {
                if (!InScene(go) || !(includeInactive || go.activeInHierarchy)) continue;
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && c is T t) list.Add(t);
            }
            return list;
        }
    }
}
