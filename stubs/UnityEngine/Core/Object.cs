// Stand-in for Unity's UnityEngine.Object (Unity engine): names, instance ids, Instantiate, Destroy and the "destroyed equals null" rule.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FindObjectsInactive { Exclude = 0, Include = 1 }
    public enum FindObjectsSortMode { None = 0, InstanceID = 1 }

    public class Object
    {
        static int s_NextId;
        internal int m_InstanceID;
        internal bool m_Destroyed;
        internal bool m_DestroyQueued;
        string m_Name;

        /// <summary>Assets and ScriptableObjects (Objects that are not GameObjects or Components), for the Find functions.</summary>
        internal static readonly List<Object> s_Assets = new List<Object>();

        public Object()
        {
            m_InstanceID = ++s_NextId;
            if (!(this is GameObject) && !(this is Component)) s_Assets.Add(this);
        }

        public virtual string name
        {
            get { return m_Name ?? ""; }
            set { m_Name = value; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => m_InstanceID;

        internal bool IsAlive => !m_Destroyed;

        public override int GetHashCode() => m_InstanceID;

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            if (other == null) return m_Destroyed;
            return false;
        }

        public override string ToString()
        {
            if (m_Destroyed) return "null";
            return name + " (" + GetType().FullName + ")";
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !IsNull(exists);

        // ---- Instantiate ----
        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, false, default, default);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, false, default, default);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Instantiate(original, parent, instantiateInWorldSpace, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, null, true, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Instantiate(original, parent, true, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false, false, default, default);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Instantiate(original, parent, worldPositionStays, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, null, true, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, true, true, position, rotation);

        // ---- Destroy ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed (" + obj.name + ").");
                return;
            }
            Frames.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);

        /// <summary>
        /// allowDestroyingAssets is ignored in this stub, so assets are destroyed as well, unlike
        /// Unity, which refuses to destroy an asset unless that argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            Lifecycle.DestroyNow(obj);
        }

        public static void DestroyObject(Object obj) => Destroy(obj);

        /// <summary>
        /// A GameObject that is not a root has its whole root hierarchy moved here, unlike Unity,
        /// which only warns that DontDestroyOnLoad works for root GameObjects.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target)) return;
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            Transform root = go.transform.root;
            root.gameObject.SetSceneRecursive(SceneManagement.SceneManager.DontDestroyScene);
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);
        public static Object FindObjectOfType(Type type) => FindObjectOfType(type, false);

        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (Object o in Registry.Find(type, includeInactive)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Registry.Find(typeof(T), includeInactive)) list.Add((T)o);
            return list.ToArray();
        }

        public static Object[] FindObjectsOfType(Type type) => FindObjectsOfType(type, false);

        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            List<Object> list = new List<Object>();
            foreach (Object o in Registry.Find(type, includeInactive)) list.Add(o);
            return list.ToArray();
        }

        public static T FindFirstObjectByType<T>() where T : Object => FindObjectOfType<T>(false);
        public static T FindFirstObjectByType<T>(FindObjectsInactive findObjectsInactive) where T : Object => FindObjectOfType<T>(findObjectsInactive == FindObjectsInactive.Include);
        public static T FindAnyObjectByType<T>() where T : Object => FindObjectOfType<T>(false);
        public static T FindAnyObjectByType<T>(FindObjectsInactive findObjectsInactive) where T : Object => FindObjectOfType<T>(findObjectsInactive == FindObjectsInactive.Include);
        public static Object FindFirstObjectByType(Type type) => FindObjectOfType(type, false);
        public static Object FindAnyObjectByType(Type type) => FindObjectOfType(type, false);
        /// <summary>
        /// sortMode is ignored in this stub, so results are never sorted, unlike Unity, which
        /// orders them by instance ID when InstanceID is passed.
        /// </summary>
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsByType<T>(FindObjectsInactive findObjectsInactive, FindObjectsSortMode sortMode) where T : Object => FindObjectsOfType<T>(findObjectsInactive == FindObjectsInactive.Include);
    }
}
