// Stand-in for Unity's UnityEngine.Gradient, GradientColorKey, GradientAlphaKey and GradientMode (Unity engine): color keys evaluated over time, no engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Color keys and alpha keys are kept in separate arrays, copied and sorted by time, and
    /// evaluated on their own. Blend mode lerps between neighbouring keys and Fixed mode takes the
    /// later key, and Evaluate then joins both results into one Color.
    /// </summary>
    public enum GradientMode
    {
        Blend = 0,
        Fixed = 1
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientMode mode { get; set; } = GradientMode.Blend;

        public GradientColorKey[] colorKeys
        {
            get => (GradientColorKey[])m_ColorKeys.Clone();
            set => m_ColorKeys = Sorted(value);
        }

        public GradientAlphaKey[] alphaKeys
        {
            get => (GradientAlphaKey[])m_AlphaKeys.Clone();
            set => m_AlphaKeys = Sorted(value);
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            m_ColorKeys = Sorted(colorKeys);
            m_AlphaKeys = Sorted(alphaKeys);
        }

        static GradientColorKey[] Sorted(GradientColorKey[] keys)
        {
            var copy = (GradientColorKey[])(keys ?? new GradientColorKey[0]).Clone();
            Array.Sort(copy, (a, b) => a.time.CompareTo(b.time));
            return copy;
        }

        static GradientAlphaKey[] Sorted(GradientAlphaKey[] keys)
        {
            var copy = (GradientAlphaKey[])(keys ?? new GradientAlphaKey[0]).Clone();
            Array.Sort(copy, (a, b) => a.time.CompareTo(b.time));
            return copy;
        }

        public Color Evaluate(float time)
        {
            Color c = EvaluateColor(time);
            c.a = EvaluateAlpha(time);
            return c;
        }

        Color EvaluateColor(float time)
        {
            var keys = m_ColorKeys;
            if (keys.Length == 0) return Color.white;
            if (time <= keys[0].time) return keys[0].color;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    if (mode == GradientMode.Fixed) return keys[i].color;
                    float span = keys[i].time - keys[i - 1].time;
                    float t = span > 0f ? (time - keys[i - 1].time) / span : 1f;
                    return Color.Lerp(keys[i - 1].color, keys[i].color, t);
                }
            }
            return keys[keys.Length - 1].color;
        }

        float EvaluateAlpha(float time)
        {
            var keys = m_AlphaKeys;
            if (keys.Length == 0) return 1f;
            if (time <= keys[0].time) return keys[0].alpha;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    if (mode == GradientMode.Fixed) return keys[i].alpha;
                    float span = keys[i].time - keys[i - 1].time;
                    float t = span > 0f ? (time - keys[i - 1].time) / span : 1f;
                    return Mathf.Lerp(keys[i - 1].alpha, keys[i].alpha, t);
                }
            }
            return keys[keys.Length - 1].alpha;
        }
    }
}
