// Stand-in for Unity's UnityEngine.Transform (Unity engine): parent/children and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        public bool hasChanged { get; set; } = true;

        void Changed()
        {
            hasChanged = true;
            foreach (Transform c in m_Children) c.Changed();
        }

        // ---- local values ----
        internal virtual Vector3 GetLocalPosition() => m_LocalPosition;
        internal virtual void SetLocalPosition(Vector3 v) { m_LocalPosition = v; }

        public Vector3 localPosition
        {
            get => GetLocalPosition();
            set { SetLocalPosition(value); Changed(); }
        }

        public Quaternion localRotation
        {
            get => m_LocalRotation;
            set { m_LocalRotation = value.normalized; Changed(); }
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set { m_LocalScale = value; Changed(); }
        }

        public Vector3 localEulerAngles
        {
            get => m_LocalRotation.eulerAngles;
            set { m_LocalRotation = Quaternion.Euler(value); Changed(); }
        }

        // ---- world values ----
        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition);
            set => localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        /// <summary>
        /// Multiplies the local scales axis by axis and ignores every rotation, so under a rotated
        /// parent with non-uniform scale the result can differ from Unity's, which reads the world
        /// matrix.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_LocalScale;
                for (Transform p = m_Parent; p != null; p = p.m_Parent) s = Vector3.Scale(s, p.m_LocalScale);
                return s;
            }
        }

        public Vector3 right
        {
            get => rotation * Vector3.right;
            set => rotation = Quaternion.FromToRotation(Vector3.right, value);
        }

        public Vector3 up
        {
            get => rotation * Vector3.up;
            set => rotation = Quaternion.FromToRotation(Vector3.up, value);
        }

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public void SetLocalPositionAndRotation(Vector3 localPosition, Quaternion localRotation)
        {
            this.localPosition = localPosition;
            this.localRotation = localRotation;
        }

        public void GetPositionAndRotation(out Vector3 position, out Quaternion rotation)
        {
            position = this.position;
            rotation = this.rotation;
        }

        // ---- space conversion ----
        static Vector3 DivideScale(Vector3 v, Vector3 s) =>
            new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = localPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            return DivideScale(Quaternion.Inverse(m_LocalRotation) * (p - localPosition), m_LocalScale);
        }

        public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 TransformDirection(float x, float y, float z) => TransformDirection(new Vector3(x, y, z));
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
        public Vector3 InverseTransformDirection(float x, float y, float z) => InverseTransformDirection(new Vector3(x, y, z));

        public Vector3 TransformVector(Vector3 vector)
        {
            Vector3 v = m_LocalRotation * Vector3.Scale(m_LocalScale, vector);
            return m_Parent == null ? v : m_Parent.TransformVector(v);
        }

        public Vector3 TransformVector(float x, float y, float z) => TransformVector(new Vector3(x, y, z));

        public Vector3 InverseTransformVector(Vector3 vector)
        {
            Vector3 v = m_Parent == null ? vector : m_Parent.InverseTransformVector(vector);
            return DivideScale(Quaternion.Inverse(m_LocalRotation) * v, m_LocalScale);
        }

        public Vector3 InverseTransformVector(float x, float y, float z) => InverseTransformVector(new Vector3(x, y, z));

        // ---- movement ----
        public void Translate(Vector3 translation) => Translate(translation, Space.Self);

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World) position += translation;
            else position += TransformDirection(translation);
        }

        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
        public void Translate(float x, float y, float z, Space relativeTo) => Translate(new Vector3(x, y, z), relativeTo);

        public void Translate(Vector3 translation, Transform relativeTo)
        {
            if (relativeTo != null) position += relativeTo.TransformDirection(translation);
            else position += translation;
        }

        public void Translate(float x, float y, float z, Transform relativeTo) => Translate(new Vector3(x, y, z), relativeTo);

        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude < 1e-12f) return;
            rotation = Quaternion.LookRotation(dir, worldUp);
        }

        // ---- hierarchy ----
        public Transform parent
        {
            get => m_Parent;
            set => SetParent(value, true);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public int childCount => m_Children.Count;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, null) == false && parent.m_Destroyed) parent = null;
            if (ReferenceEquals(parent, m_Parent)) return;
            for (Transform t = parent; t != null; t = t.m_Parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("SetParent: a transform can't be parented to itself or one of its children.");
                    return;
                }
            }
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            if (m_Parent != null) Registry.RemoveRef(m_Parent.m_Children, this);
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
                go.SetSceneRecursive(parent.root.gameObject.m_Scene);
            }
            if (worldPositionStays)
            {
                rotation = wr;
                position = wp;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                m_LocalScale = DivideScale(ws, ps);
            }
            ParentChanged();
            Changed();
            bool nowActive = go.activeInHierarchy;
            if (wasActive && !nowActive) Lifecycle.Deactivate(go);
            else if (!wasActive && nowActive) Lifecycle.Activate(go);
        }

        internal virtual void ParentChanged() { }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        public Transform Find(string n)
        {
            if (n == null) return null;
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform found = null;
                foreach (Transform c in t.m_Children)
                {
                    if (c.gameObject.name == part) { found = c; break; }
                }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        [System.Obsolete] public Transform FindChild(string n) => Find(n);

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
                if (ReferenceEquals(t, parent)) return true;
            return false;
        }

        public void DetachChildren()
        {
            foreach (Transform c in m_Children.ToArray()) c.SetParent(null, true);
        }

        public int GetSiblingIndex() => m_Parent == null ? SceneRoots().IndexOf(this) : m_Parent.m_Children.IndexOf(this);

        List<Transform> SceneRoots()
        {
            List<Transform> roots = new List<Transform>();
            foreach (GameObject go in Registry.GameObjects)
                if (go.m_Transform != null && go.m_Transform.m_Parent == null && go.m_Scene == gameObject.m_Scene) roots.Add(go.m_Transform);
            return roots;
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform is left where it is in this stub, unlike Unity, which reorders the
            // scene's root objects.
            if (m_Parent == null) return;
            List<Transform> list = m_Parent.m_Children;
            Registry.RemoveRef(list, this);
            if (index < 0) index = 0;
            if (index > list.Count) index = list.Count;
            list.Insert(index, this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public IEnumerator GetEnumerator() => new Enumerator(this);

        sealed class Enumerator : IEnumerator
        {
            readonly Transform m_Outer;
            int m_Index = -1;
            public Enumerator(Transform outer) { m_Outer = outer; }
            public object Current => m_Outer.GetChild(m_Index);
            public bool MoveNext() => ++m_Index < m_Outer.childCount;
            public void Reset() { m_Index = -1; }
        }

        /// <summary>Copies the local values and the place in the hierarchy (for RectTransform replacing a Transform).</summary>
        internal void CopyTransformFrom(Transform old)
        {
            m_LocalPosition = old.m_LocalPosition;
            m_LocalRotation = old.m_LocalRotation;
            m_LocalScale = old.m_LocalScale;
            m_Parent = old.m_Parent;
            if (m_Parent != null)
            {
                int i = m_Parent.m_Children.IndexOf(old);
                m_Parent.m_Children[i] = this;
            }
            foreach (Transform c in old.m_Children)
            {
                c.m_Parent = this;
                m_Children.Add(c);
            }
            old.m_Children.Clear();
            old.m_Parent = null;
            SetLocalPosition(old.m_LocalPosition);
        }
    }
}
