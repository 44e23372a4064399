// Stand-in for Unity's object lifecycle (Unity engine): Awake/OnEnable/OnDisable/OnDestroy when objects are activated, enabled and destroyed.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Sends Awake (once per Behaviour) and then OnEnable when a tree becomes active, and OnDisable
    /// with coroutine stops when it goes inactive. While s_Suspend is above zero, activation waits,
    /// and ActivateAll later sends it to the active root objects. Destruction here happens during
    /// the call: OnDisable, then OnDestroy only for Behaviours that got Awake, then the destroyed
    /// flags are set and the Registry lists updated at once.
    /// </summary>
    internal static class Lifecycle
    {
        /// <summary>While above zero (a scene builder is running), Awake/OnEnable wait until the whole scene exists.</summary>
        internal static int s_Suspend;

        /// <summary>Sends the waiting Awake/OnEnable to every active object (after a scene was built).</summary>
        internal static void ActivateAll()
        {
            foreach (GameObject go in Registry.GameObjects.ToArray())
                if (!go.m_Destroyed && go.m_Transform != null && go.m_Transform.m_Parent == null && go.activeInHierarchy) Activate(go);
        }

        /// <summary>The GameObjects of the tree in depth-first pre-order.</summary>
        internal static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(root.transform, list);
            return list;
        }

        static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform c in t.m_Children.ToArray()) Collect(c, list);
        }

        /// <summary>A component was just added to a GameObject (not during Instantiate's build).</summary>
        internal static void ComponentAdded(Component c)
        {
            if (c is Behaviour b)
            {
                Registry.Behaviours.Add(b);
                if (s_Suspend == 0 && c.gameObject.activeInHierarchy) AwakeAndEnable(b);
            }
        }

        static void AwakeAndEnable(Behaviour b)
        {
            if (b.m_Destroyed) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Messages.Call(b, "Awake");
            }
            if (!b.m_Destroyed && b.m_Enabled && !b.m_EnabledActive && b.gameObject.activeInHierarchy && !b.gameObject.m_Destroyed)
            {
                b.m_EnabledActive = true;
                Messages.Call(b, "OnEnable");
            }
        }

        /// <summary>The tree of the GameObject became active in the hierarchy: Awake (once) and OnEnable on its Behaviours.</summary>
        internal static void Activate(GameObject root)
        {
            if (s_Suspend > 0) return;
            foreach (GameObject go in Tree(root))
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is Behaviour b && !b.m_Destroyed) AwakeAndEnable(b);
            }
        }

        /// <summary>The tree of the GameObject became inactive in the hierarchy: OnDisable, and its coroutines stop.</summary>
        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject go in Tree(root))
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is Behaviour b)
                    {
                        if (b.m_EnabledActive)
                        {
                            b.m_EnabledActive = false;
                            Messages.Call(b, "OnDisable");
                        }
                        if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void BehaviourEnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || b.m_Destroyed || !b.gameObject.activeInHierarchy) return;
            if (b.m_Enabled) { if (s_Suspend == 0) AwakeAndEnable(b); }
            else if (b.m_EnabledActive)
            {
                b.m_EnabledActive = false;
                Messages.Call(b, "OnDisable");
            }
        }

        /// <summary>Destroys now: OnDisable, OnDestroy, then the object counts as null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Component c) DestroyComponent(c);
            else
            {
                if (obj is ScriptableObject so)
                {
                    Messages.Call(so, "OnDisable");
                    Messages.Call(so, "OnDestroy");
                }
                obj.m_Destroyed = true;
                Registry.RemoveRef(Object.s_Assets, obj);
            }
        }

        static void DestroyGameObject(GameObject root)
        {
            List<GameObject> tree = Tree(root);
            if (root.activeInHierarchy) Deactivate(root);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        mb.StopAllCoroutines();
                        mb.CancelInvoke();
                    }
                    if (c is Behaviour b && b.m_Awoken && !b.m_Destroyed)
                    {
                        b.m_Awoken = false;
                        Messages.Call(b, "OnDestroy");
                    }
                }
            }
            Transform parent = root.transform.m_Parent;
            if (parent != null)
            {
                Registry.RemoveRef(parent.m_Children, root.transform);
                root.transform.m_Parent = null;
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                    if (c is Behaviour b) Registry.RemoveRef(Registry.Behaviours, b);
                }
                go.m_Destroyed = true;
                Registry.RemoveRef(Registry.GameObjects, go);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            if (c is Behaviour b)
            {
                if (b.m_EnabledActive)
                {
                    b.m_EnabledActive = false;
                    Messages.Call(b, "OnDisable");
                }
                if (b is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                    mb.CancelInvoke();
                }
                if (b.m_Awoken && !b.m_Destroyed)
                {
                    b.m_Awoken = false;
                    Messages.Call(b, "OnDestroy");
                }
                Registry.RemoveRef(Registry.Behaviours, b);
            }
            if (c.gameObject != null) Registry.RemoveRef(c.gameObject.m_Components, c);
            c.m_Destroyed = true;
        }
    }
}
