// Stand-in for Unity's UnityEngine.LineRenderer and TrailRenderer (Unity engine): keep points, widths and colors; draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LineAlignment
    {
        View = 0,
        TransformZ = 1
    }

    public class LineRenderer : Renderer
    {
        private List<Vector3> m_Positions = new List<Vector3> { Vector3.zero, new Vector3(0f, 0f, 1f) };

        public int positionCount
        {
            get { return m_Positions.Count; }
            set
            {
                int n = System.Math.Max(0, value);
                if (n < m_Positions.Count) m_Positions.RemoveRange(n, m_Positions.Count - n);
                while (m_Positions.Count < n) m_Positions.Add(Vector3.zero);
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            // An index outside the points is ignored silently here, while Unity logs an
            // out-of-bounds error for it.
            if (index < 0 || index >= m_Positions.Count) return;
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return index >= 0 && index < m_Positions.Count ? m_Positions[index] : Vector3.zero;
        }

        // Like Unity: sets the first positions.Length points (positionCount stays as it is).
        public void SetPositions(Vector3[] positions)
        {
            if (positions == null) return;
            int n = System.Math.Min(positions.Length, m_Positions.Count);
            for (int i = 0; i < n; i++) m_Positions[i] = positions[i];
        }

        public bool useWorldSpace { get; set; } = true;

        public LineAlignment alignment { get; set; } = LineAlignment.View;

        // As in Unity, the widths are the first and last keys of the width curve, and the colors the ends of the color gradient.
        private AnimationCurve m_WidthCurve = LineStyle.DefaultWidth();
        private Gradient m_ColorGradient = new Gradient();

        public float startWidth
        {
            get { return LineStyle.StartWidth(m_WidthCurve); }
            set { m_WidthCurve = LineStyle.WithWidth(m_WidthCurve, value, true); }
        }

        public float endWidth
        {
            get { return LineStyle.EndWidth(m_WidthCurve); }
            set { m_WidthCurve = LineStyle.WithWidth(m_WidthCurve, value, false); }
        }

        public float widthMultiplier { get; set; } = 1f;

        public AnimationCurve widthCurve
        {
            get { return LineStyle.Copy(m_WidthCurve); }
            set { m_WidthCurve = value != null ? LineStyle.Copy(value) : LineStyle.DefaultWidth(); }
        }

        public Color startColor
        {
            get { return LineStyle.ColorAt(m_ColorGradient, true); }
            set { m_ColorGradient = LineStyle.WithColor(m_ColorGradient, value, true); }
        }

        public Color endColor
        {
            get { return LineStyle.ColorAt(m_ColorGradient, false); }
            set { m_ColorGradient = LineStyle.WithColor(m_ColorGradient, value, false); }
        }

        public Gradient colorGradient
        {
            get { return LineStyle.Copy(m_ColorGradient); }
            set { m_ColorGradient = value != null ? LineStyle.Copy(value) : new Gradient(); }
        }
    }

    public class TrailRenderer : Renderer
    {
        private bool m_Emitting = true;
        private AnimationCurve m_WidthCurve = LineStyle.DefaultWidth();

        // How long, in seconds, a point of the trail lasts.
        public float time { get; set; } = 5f;

        public bool emitting
        {
            get { return m_Emitting; }
            set { m_Emitting = value; }
        }

        // Removes the points of the trail; nothing is recorded here, so there is nothing to remove.
        public void Clear()
        {
        }

        public float startWidth
        {
            get { return LineStyle.StartWidth(m_WidthCurve); }
            set { m_WidthCurve = LineStyle.WithWidth(m_WidthCurve, value, true); }
        }
    }

    internal static class LineStyle
    {
        internal static AnimationCurve DefaultWidth() => new AnimationCurve(new Keyframe(0f, 1f));

        internal static AnimationCurve Copy(AnimationCurve c) => new AnimationCurve(c.keys);

        internal static Gradient Copy(Gradient g)
        {
            var copy = new Gradient { mode = g.mode };
            copy.SetKeys(g.colorKeys, g.alphaKeys);
            return copy;
        }

        internal static float StartWidth(AnimationCurve c) => c.length > 0 ? c[0].value : 0f;

        internal static float EndWidth(AnimationCurve c) => c.length > 0 ? c[c.length - 1].value : 0f;

        // Sets the first (or last) key; a curve of one key becomes a line from 0 to 1 so both ends can differ.
        internal static AnimationCurve WithWidth(AnimationCurve c, float width, bool start)
        {
            var keys = c.keys;
            if (keys.Length < 2)
            {
                float v = keys.Length == 1 ? keys[0].value : width;
                keys = new[] { new Keyframe(0f, v), new Keyframe(1f, v) };
            }
            int i = start ? 0 : keys.Length - 1;
            keys[i].value = width;
            return new AnimationCurve(keys);
        }

        internal static Color ColorAt(Gradient g, bool start)
        {
            var ck = g.colorKeys;
            var ak = g.alphaKeys;
            Color c = ck.Length > 0 ? ck[start ? 0 : ck.Length - 1].color : Color.white;
            c.a = ak.Length > 0 ? ak[start ? 0 : ak.Length - 1].alpha : 1f;
            return c;
        }

        internal static Gradient WithColor(Gradient g, Color color, bool start)
        {
            var ck = g.colorKeys;
            var ak = g.alphaKeys;
            if (ck.Length < 2)
            {
                Color v = ck.Length == 1 ? ck[0].color : color;
                ck = new[] { new GradientColorKey(v, 0f), new GradientColorKey(v, 1f) };
            }
            if (ak.Length < 2)
            {
                float v = ak.Length == 1 ? ak[0].alpha : color.a;
                ak = new[] { new GradientAlphaKey(v, 0f), new GradientAlphaKey(v, 1f) };
            }
            ck[start ? 0 : ck.Length - 1].color = new Color(color.r, color.g, color.b, 1f);
            ak[start ? 0 : ak.Length - 1].alpha = color.a;
            var result = new Gradient { mode = g.mode };
            result.SetKeys(ck, ak);
            return result;
        }
    }
}
