// Stand-in for Unity's UnityEngine.Resources (Unity engine): Load returns the asset the host registered under that path, else null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly Dictionary<string, List<Object>> s_Assets = new Dictionary<string, List<Object>>();

        Resources() { }

        static string Norm(string path) => (path ?? "").Replace('\\', '/').Trim('/');

        /// <summary>Host side: makes the asset loadable under that path (like a file under a Resources folder).</summary>
        public static void Register(string path, Object asset)
        {
            string p = Norm(path);
            if (!s_Assets.TryGetValue(p, out List<Object> list)) s_Assets[p] = list = new List<Object>();
            Registry.RemoveRef(list, asset);
            list.Add(asset);
        }

        internal static void Reset() => s_Assets.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == null) systemTypeInstance = typeof(Object);
            if (s_Assets.TryGetValue(Norm(path), out List<Object> list))
            {
                foreach (Object o in list)
                    if (o != null && systemTypeInstance.IsInstanceOfType(o)) return o;
                // a prefab loaded as one of its components
                if (typeof(Component).IsAssignableFrom(systemTypeInstance))
                    foreach (Object o in list)
                        if (o is GameObject go && go != null && go.GetComponent(systemTypeInstance) is Component c) return c;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string p = Norm(path);
            List<Object> result = new List<Object>();
            foreach (KeyValuePair<string, List<Object>> kv in s_Assets)
            {
                if (p.Length > 0 && kv.Key != p && !kv.Key.StartsWith(p + "/")) continue;
                foreach (Object o in kv.Value)
                {
                    if (o == null) continue;
                    if (systemTypeInstance.IsInstanceOfType(o)) result.Add(o);
                    else if (o is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance) && go.GetComponent(systemTypeInstance) is Component c) result.Add(c);
                }
            }
            return result.ToArray();
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            T[] result = new T[all.Length];
            for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
            return result;
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest(() => Load(path, type));

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> list = new List<Object>(Registry.FindAll(type));
            return list.ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Registry.FindAll(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        /// <summary>
        /// Nothing is unloaded in this stub, unlike Unity, which frees assets that are no longer
        /// referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation(null);
    }
}
