// Stand-in for Unity's UnityEngine.GameObject (Unity engine): active state, tag, layer, scene and the list of components.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal SceneData m_Scene;
        /// <summary>Root of a prefab asset: it and its children are not in any scene and get no messages.</summary>
        internal bool m_IsPrefab;
        /// <summary>Root of a clone that Instantiate is still building.</summary>
        internal bool m_Building;
        string m_Tag = "Untagged";
        int m_Layer;

        [ThreadStatic] internal static GameObject s_Constructing;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            Init(name);
        }

        public GameObject(string name, params Type[] components)
        {
            Init(name);
            if (components == null) return;
            foreach (Type t in components) AddComponent(t);
        }

        void Init(string name)
        {
            this.name = name;
            m_Scene = SceneManager.SceneForNewObjects;
            Registry.GameObjects.Add(this);
            m_Transform = (Transform)CreateComponent(typeof(Transform));
        }

        /// <summary>A GameObject with the given kind of transform and no other component (for Instantiate).</summary>
        internal static GameObject CreateBare(string name, Type transformType)
        {
            GameObject go = new GameObject(name);
            if (transformType == typeof(RectTransform)) go.ReplaceTransform();
            return go;
        }

        // ---- state ----
        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;
        [Obsolete] public bool active { get => activeInHierarchy; set => SetActive(value); }

        internal bool IsAssetOrBuilding
        {
            get
            {
                Transform t = m_Transform;
                if (t == null) return m_IsPrefab || m_Building;
                while (t.m_Parent != null) t = t.m_Parent;
                GameObject r = t.gameObject;
                return r.m_IsPrefab || r.m_Building;
            }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed) return false;
                Transform t = m_Transform;
                if (t == null) return m_ActiveSelf && !m_IsPrefab && !m_Building;
                for (; t != null; t = t.m_Parent)
                {
                    GameObject g = t.gameObject;
                    if (!g.m_ActiveSelf) return false;
                    if (t.m_Parent == null && (g.m_IsPrefab || g.m_Building)) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || value == m_ActiveSelf) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was && !now) Lifecycle.Deactivate(this);
            else if (!was && now) Lifecycle.Activate(this);
        }

        public string tag
        {
            get => m_Tag;
            // Any non-empty string is stored, and null or empty becomes Untagged; unlike Unity,
            // the value is never checked against the defined tags, while Unity rejects a tag that
            // is not defined.
            set => m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value;
        }

        /// <summary>
        /// Only compares strings, so an undefined tag just gives false with no error, unlike Unity,
        /// which reports that the tag is not defined.
        /// </summary>
        public bool CompareTag(string tag) => m_Tag == tag;

        public int layer
        {
            get => m_Layer;
            // Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error
            // for any other value.
            set => m_Layer = value;
        }

        public Scene scene
        {
            get
            {
                Transform t = m_Transform;
                while (t != null && t.m_Parent != null) t = t.m_Parent;
                if (t != null && t.gameObject.m_IsPrefab) return default;
                return m_Scene != null ? new Scene(m_Scene) : default;
            }
        }

        internal void SetSceneRecursive(SceneData s)
        {
            foreach (GameObject go in Lifecycle.Tree(this)) go.m_Scene = s;
        }

        // ---- components ----
        internal Component CreateComponent(Type type)
        {
            GameObject prev = s_Constructing;
            s_Constructing = this;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
            finally
            {
                s_Constructing = prev;
            }
            c.m_GameObject = this;
            SerializedDefaults.Fill(c);
            m_Components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || m_Destroyed) return null;
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: " + componentType + " is not a concrete Component type.");
                return null;
            }
            if (componentType == typeof(Transform)) return null;
            if (componentType == typeof(RectTransform))
            {
                if (m_Transform is RectTransform) return null;
                return ReplaceTransform();
            }
            // Only RequireComponent is read from the type's attributes; DisallowMultipleComponent
            // is not checked, so a second copy is added where Unity would refuse it.
            foreach (object a in componentType.GetCustomAttributes(true))
            {
                if (a.GetType().Name != "RequireComponent") continue;
                foreach (System.Reflection.FieldInfo f in a.GetType().GetFields())
                {
                    if (f.FieldType != typeof(Type)) continue;
                    Type req = (Type)f.GetValue(a);
                    if (req != null && req != componentType && GetComponent(req) == null && !req.IsAbstract) AddComponent(req);
                }
            }
            Component c = CreateComponent(componentType);
            Lifecycle.ComponentAdded(c);
            return c;
        }

        RectTransform ReplaceTransform()
        {
            Transform old = m_Transform;
            GameObject prev = s_Constructing;
            s_Constructing = this;
            RectTransform rt;
            try { rt = new RectTransform(); }
            finally { s_Constructing = prev; }
            rt.m_GameObject = this;
            if (old != null)
            {
                rt.CopyTransformFrom(old);
                int i = m_Components.IndexOf(old);
                m_Components[i] = rt;
                old.m_Destroyed = true;
            }
            else m_Components.Insert(0, rt);
            m_Transform = rt;
            return rt;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            if (type == null) return null;
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                if (c.m_Destroyed) continue;
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    if (t.Name == type || t.FullName == type) return c;
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null && !(component is Object o && o == null);
        }

        public bool TryGetComponent(Type type, out Component component)
        {
            component = GetComponent(type);
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T t) results.Add(t);
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        public void GetComponents(Type type, List<Component> results)
        {
            results.Clear();
            results.AddRange(GetComponents(type));
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (Component c in ComponentsInChildren(type, includeInactive)) return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            foreach (Component c in ComponentsInChildren(typeof(T), includeInactive)) list.Add((T)(object)c);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in ComponentsInChildren(type, includeInactive)) list.Add(c);
            return list.ToArray();
        }

        internal IEnumerable<Component> ComponentsInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (Component c in m_Components.ToArray())
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            if (m_Transform == null) yield break;
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                if (!includeInactive && !child.gameObject.m_ActiveSelf) continue;
                foreach (Component c in child.gameObject.ComponentsInChildren(type, includeInactive)) yield return c;
            }
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public Component GetComponentInParent(Type type) => GetComponentInParent(type, false);

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            foreach (Component c in ComponentsInParent(type, includeInactive)) return c;
            return null;
        }

        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            foreach (Component c in ComponentsInParent(typeof(T), includeInactive)) list.Add((T)(object)c);
            return list.ToArray();
        }

        public void GetComponentsInParent<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInParent<T>(includeInactive));
        }

        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in ComponentsInParent(type, includeInactive)) list.Add(c);
            return list.ToArray();
        }

        internal IEnumerable<Component> ComponentsInParent(Type type, bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                GameObject go = t.gameObject;
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- messages ----
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => SendMessage(methodName, value, options, true);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options, false);

        void SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
        {
            bool received = SendToSelf(methodName, value, hasValue);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal bool SendToSelf(string methodName, object value, bool hasValue)
        {
            if (m_Destroyed || !activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (c.m_Destroyed || c is Transform) continue;
                if (Messages.Send(c, methodName, value, hasValue)) received = true;
            }
            return received;
        }

        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver, false);
        public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver, true);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => BroadcastMessage(methodName, parameter, options, true);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options, false);

        void BroadcastMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
        {
            bool received = false;
            foreach (GameObject go in Lifecycle.Tree(this))
                if (go.SendToSelf(methodName, value, hasValue)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName) => SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver, false);
        public void SendMessageUpwards(string methodName, object value) => SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver, true);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => SendMessageUpwards(methodName, value, options, true);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options, false);

        void SendMessageUpwards(string methodName, object value, SendMessageOptions options, bool hasValue)
        {
            bool received = false;
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                if (t.gameObject.SendToSelf(methodName, value, hasValue)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
        }

        // ---- finding ----
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Registry.GameObjects.ToArray())
            {
                if (!Registry.InScene(go) || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.m_Transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.m_Parent;
                    ok = t != null && t.gameObject.name == parts[i];
                }
                if (ok && fromRoot && t.m_Parent != null) ok = false;
                if (ok) return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined just finds nothing and gives null here, whereas Unity
            // throws for it.
            foreach (GameObject go in Registry.GameObjects.ToArray())
                if (Registry.InScene(go) && go.activeInHierarchy && go.m_Tag == tag) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Registry.GameObjects.ToArray())
                if (Registry.InScene(go) && go.activeInHierarchy && go.m_Tag == tag) list.Add(go);
            return list.ToArray();
        }
    }
}
