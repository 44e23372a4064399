// Stand-in for Unity's Object.Instantiate (Unity engine): clones an object tree with its components' field values, remapping references inside the tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly object s_Skip = new object();

        /// <summary>The core types whose own state is copied explicitly, not field by field.</summary>
        static bool IsCoreBase(Type t) =>
            t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) ||
            t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject) || t == typeof(ScriptableObject) || t == typeof(object);

        static FieldInfo[] FieldsOf(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out FieldInfo[] f)) return f;
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && !IsCoreBase(t); t = t.BaseType)
                {
                    foreach (FieldInfo fi in t.GetFields(Fields))
                    {
                        // Every instance field is copied, private ones included, unless marked
                        // NonSerialized. Unity copies only serialized fields, so in Unity a
                        // private field without SerializeField keeps its initial value, while here
                        // it is copied.
                        if (fi.IsLiteral || fi.IsStatic || fi.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        list.Add(fi);
                    }
                }
                f = list.ToArray();
                s_Fields[type] = f;
                return f;
            }
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject || original is Component)
            {
                GameObject srcRoot = original as GameObject ?? ((Component)original).gameObject;
                Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                GameObject clone = CloneTree(srcRoot, map);
                clone.name = srcRoot.name + "(Clone)";
                Transform src = srcRoot.transform, dst = clone.transform;
                if (parent != null && parent.m_Destroyed) parent = null;
                if (parent != null)
                {
                    dst.SetParent(parent, false);
                    if (worldPositionStays && !hasPose)
                    {
                        dst.rotation = src.rotation;
                        dst.position = src.position;
                    }
                }
                else if (src.m_Parent != null && !hasPose)
                {
                    dst.rotation = src.rotation;
                    dst.position = src.position;
                    dst.localScale = src.lossyScale;
                }
                if (hasPose)
                {
                    dst.rotation = rotation;
                    dst.position = position;
                }
                clone.m_Building = false;
                if (clone.activeInHierarchy) Lifecycle.Activate(clone);
                return (Object)map[original];
            }
            // an asset or ScriptableObject: a copy of its fields
            Object copy = (Object)CreateInstance(original.GetType());
            Dictionary<object, object> m = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = copy };
            CopyFields(original, copy, m);
            copy.name = original.name + "(Clone)";
            copy.hideFlags = original.hideFlags;
            if (copy is ScriptableObject so) so.SendCreated();
            return copy;
        }

        static object CreateInstance(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        static GameObject CloneTree(GameObject srcRoot, Dictionary<object, object> map)
        {
            List<GameObject> srcs = Lifecycle.Tree(srcRoot);
            List<(Component src, Component dst)> comps = new List<(Component, Component)>();
            GameObject root = null;
            foreach (GameObject s in srcs)
            {
                GameObject d = GameObject.CreateBare(s.name, s.transform.GetType());
                if (root == null)
                {
                    root = d;
                    d.m_Building = true;
                }
                map[s] = d;
                map[s.transform] = d.transform;
                d.tag = s.tag;
                d.layer = s.layer;
                d.hideFlags = s.hideFlags;
                d.m_ActiveSelf = s.m_ActiveSelf;
                Transform st = s.transform, dt = d.transform;
                if (st.m_Parent != null && s != srcRoot)
                {
                    Transform dp = (Transform)map[st.m_Parent];
                    dt.m_Parent = dp;
                    dp.m_Children.Add(dt);
                }
                dt.m_LocalRotation = st.m_LocalRotation;
                dt.m_LocalScale = st.m_LocalScale;
                dt.m_LocalPosition = st.m_LocalPosition;
                if (st is RectTransform sr && dt is RectTransform dr) dr.CopyRectFrom(sr);
                foreach (Component c in s.m_Components)
                {
                    if (c is Transform || c.m_Destroyed) continue;
                    Component n = d.CreateComponent(c.GetType());
                    if (c is Behaviour sb && n is Behaviour nb) nb.m_Enabled = sb.m_Enabled;
                    n.hideFlags = c.hideFlags;
                    map[c] = n;
                    comps.Add((c, n));
                }
            }
            root.SetSceneRecursive(SceneManagement.SceneManager.SceneForNewObjects);
            foreach ((Component src, Component dst) in comps) CopyFields(src, dst, map);
            foreach ((Component src, Component dst) in comps)
                if (dst is Behaviour b) Registry.Behaviours.Add(b);
            return root;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in FieldsOf(src.GetType()))
            {
                object v = CopyValue(f.GetValue(src), map, true);
                if (ReferenceEquals(v, s_Skip)) continue;
                f.SetValue(dst, v);
            }
        }

        static bool IsPlain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal);

        static bool IsSystemType(Type t) => t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"));

        static bool DeepCopies(Type t) =>
            !IsSystemType(t) && !t.IsAbstract && (t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Object).Assembly);

        static readonly Dictionary<Type, bool> s_StructHasRefs = new Dictionary<Type, bool>();

        static bool StructHasRefs(Type t)
        {
            lock (s_StructHasRefs)
            {
                if (s_StructHasRefs.TryGetValue(t, out bool r)) return r;
                s_StructHasRefs[t] = false;
                r = false;
                if (!IsSystemType(t))
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        Type ft = f.FieldType;
                        if (!ft.IsValueType || (!IsPlain(ft) && StructHasRefs(ft))) { r = true; break; }
                    }
                }
                s_StructHasRefs[t] = r;
                return r;
            }
        }

        /// <summary>The value for the clone: objects of the tree map to their clones, assets stay shared, arrays, lists and
        /// serializable plain classes are deep-copied. At field level (topLevel) a value Unity would not serialize is skipped.</summary>
        static object CopyValue(object v, Dictionary<object, object> map, bool topLevel)
        {
            // A null field stays null; Unity's serializer gives a null field of a serializable
            // plain class a new instance on the clone.
            if (v == null) return null;
            Type t = v.GetType();
            if (IsPlain(t)) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (t.IsValueType)
            {
                if (!StructHasRefs(t)) return v;
                object boxed = RuntimeHelpers.GetUninitializedObject(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    object fv = CopyValue(f.GetValue(v), map, false);
                    f.SetValue(boxed, fv);
                }
                return boxed;
            }
            // Delegates are copied, and parts whose target lies inside the tree are retargeted to
            // that target's clone. Unity does not serialize plain delegate fields, so its clone
            // does not get them.
            if (v is Delegate d) return RemapDelegate(d, map);
            // A reference object reached twice maps to one copy, so sharing survives. Unity's
            // default serializer stores plain classes by value and gives each field its own copy.
            if (map.TryGetValue(v, out object done)) return done;
            if (t.IsArray)
            {
                Array a = (Array)v;
                // Arrays of rank above one are cloned shallowly; Unity does not serialize
                // multidimensional arrays, so it would not copy them.
                if (a.Rank != 1) return a.Clone();
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, false), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                map[v] = list;
                foreach (object e in (IList)v) list.Add(CopyValue(e, map, false));
                return list;
            }
            if (DeepCopies(t))
            {
                object n = CreateInstance(t);
                map[v] = n;
                CopyFields(v, n, map);
                return n;
            }
            return topLevel ? s_Skip : v;
        }

        static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
            {
                Delegate p = part;
                if (part.Target != null && map.TryGetValue(part.Target, out object target))
                {
                    try { p = Delegate.CreateDelegate(part.GetType(), target, part.Method); }
                    catch (ArgumentException) { p = part; }
                }
                result = Delegate.Combine(result, p);
            }
            return result;
        }
    }
}
