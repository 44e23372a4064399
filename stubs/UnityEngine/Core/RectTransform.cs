// Stand-in for Unity's UnityEngine.RectTransform (Unity engine): anchors, pivot, size and anchored position of a UI rectangle, no layout.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }

        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchoredPosition = Vector2.zero;
        Vector2 m_SizeDelta = new Vector2(100f, 100f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public RectTransform() { }

        Rect ParentRect => m_Parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f);

        /// <summary>Where anchoredPosition (0,0) is in the parent's local space.</summary>
        Vector2 AnchorReference()
        {
            Rect pr = ParentRect;
            Vector2 a = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
            return new Vector2(pr.xMin + pr.width * a.x, pr.yMin + pr.height * a.y);
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 r = AnchorReference();
            return new Vector3(r.x + m_AnchoredPosition.x, r.y + m_AnchoredPosition.y, m_LocalPosition.z);
        }

        internal override void SetLocalPosition(Vector3 v)
        {
            Vector2 r = AnchorReference();
            m_AnchoredPosition = new Vector2(v.x - r.x, v.y - r.y);
            m_LocalPosition = new Vector3(v.x, v.y, v.z);
        }

        public Vector2 anchorMin { get => m_AnchorMin; set { m_AnchorMin = value; hasChanged = true; } }
        public Vector2 anchorMax { get => m_AnchorMax; set { m_AnchorMax = value; hasChanged = true; } }
        public Vector2 pivot { get => m_Pivot; set { m_Pivot = value; hasChanged = true; } }
        public Vector2 sizeDelta { get => m_SizeDelta; set { m_SizeDelta = value; hasChanged = true; } }
        public Vector2 anchoredPosition { get => m_AnchoredPosition; set { m_AnchoredPosition = value; hasChanged = true; } }

        public Vector3 anchoredPosition3D
        {
            get => new Vector3(m_AnchoredPosition.x, m_AnchoredPosition.y, m_LocalPosition.z);
            set
            {
                m_AnchoredPosition = new Vector2(value.x, value.y);
                m_LocalPosition = new Vector3(m_LocalPosition.x, m_LocalPosition.y, value.z);
                hasChanged = true;
            }
        }

        Vector2 Size()
        {
            Rect pr = ParentRect;
            return new Vector2(pr.width * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x, pr.height * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y);
        }

        public Rect rect
        {
            get
            {
                Vector2 s = Size();
                return new Rect(-m_Pivot.x * s.x, -m_Pivot.y * s.y, s.x, s.y);
            }
        }

        public Vector2 offsetMin
        {
            get => m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot);
            set
            {
                Vector2 offset = value - (m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot));
                m_SizeDelta -= offset;
                m_AnchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
                hasChanged = true;
            }
        }

        public Vector2 offsetMax
        {
            get => m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);
            set
            {
                Vector2 offset = value - (m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot));
                m_SizeDelta += offset;
                m_AnchoredPosition += Vector2.Scale(offset, m_Pivot);
                hasChanged = true;
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Vector2 parentSize = ParentRect.size;
            Vector2 sd = m_SizeDelta;
            sd[i] = size - parentSize[i] * (m_AnchorMax[i] - m_AnchorMin[i]);
            sizeDelta = sd;
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = (edge == Edge.Top || edge == Edge.Bottom) ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float a = end ? 1f : 0f;
            Vector2 min = m_AnchorMin, max = m_AnchorMax, sd = m_SizeDelta, ap = m_AnchoredPosition;
            min[axis] = a;
            max[axis] = a;
            sd[axis] = size;
            ap[axis] = end ? -inset - size * (1f - m_Pivot[axis]) : inset + size * m_Pivot[axis];
            m_AnchorMin = min;
            m_AnchorMax = max;
            m_SizeDelta = sd;
            m_AnchoredPosition = ap;
            hasChanged = true;
        }

        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements.");
                return;
            }
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
                return;
            }
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
        }

        /// <summary>
        /// Does nothing in this stub, and needs nothing, because rect and the local position are
        /// worked out from the stored values on every read.
        /// </summary>
        public void ForceUpdateRectTransforms() { }

        /// <summary>Copies the rect values of another RectTransform (for Instantiate).</summary>
        internal void CopyRectFrom(RectTransform o)
        {
            m_AnchorMin = o.m_AnchorMin;
            m_AnchorMax = o.m_AnchorMax;
            m_AnchoredPosition = o.m_AnchoredPosition;
            m_SizeDelta = o.m_SizeDelta;
            m_Pivot = o.m_Pivot;
        }
    }
}
