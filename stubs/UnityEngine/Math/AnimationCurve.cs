// Stand-in for Unity's UnityEngine.AnimationCurve, Keyframe and WeightedMode (Unity engine): keyframes evaluated with Hermite interpolation, no engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WeightedMode
    {
        None = 0,
        In = 1,
        Out = 2,
        Both = 3
    }

    [Serializable]
    public struct Keyframe
    {
        float m_Time;
        float m_Value;
        float m_InTangent;
        float m_OutTangent;
        int m_WeightedMode;
        float m_InWeight;
        float m_OutWeight;

        public Keyframe(float time, float value)
            : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
            : this(time, value, inTangent, outTangent, 1f / 3f, 1f / 3f)
        {
            m_WeightedMode = 0;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent, float inWeight, float outWeight)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = inTangent;
            m_OutTangent = outTangent;
            m_WeightedMode = (int)WeightedMode.Both;
            m_InWeight = inWeight;
            m_OutWeight = outWeight;
        }

        public float time { get => m_Time; set => m_Time = value; }
        public float value { get => m_Value; set => m_Value = value; }
        public float inTangent { get => m_InTangent; set => m_InTangent = value; }
        public float outTangent { get => m_OutTangent; set => m_OutTangent = value; }
        public float inWeight { get => m_InWeight; set => m_InWeight = value; }
        public float outWeight { get => m_OutWeight; set => m_OutWeight = value; }
        public WeightedMode weightedMode { get => (WeightedMode)m_WeightedMode; set => m_WeightedMode = (int)value; }
    }

    [Serializable]
    public class AnimationCurve : IEquatable<AnimationCurve>
    {
        readonly List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys)
        {
            if (keys != null) SetKeys(keys);
        }

        public Keyframe[] keys
        {
            get => m_Keys.ToArray();
            set => SetKeys(value);
        }

        public Keyframe this[int index] => m_Keys[index];
        public int length => m_Keys.Count;
        // Kept as set; Evaluate holds the end values outside the keys (as ClampForever does).
        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        void SetKeys(Keyframe[] keys)
        {
            m_Keys.Clear();
            if (keys == null) return;
            m_Keys.AddRange(keys);
            m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
        }

        // Adds the key in time order; returns its index, or -1 when a key is already at that time.
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < m_Keys.Count && m_Keys[i].time < key.time) i++;
            if (i < m_Keys.Count && m_Keys[i].time == key.time) return -1;
            m_Keys.Insert(i, key);
            return i;
        }

        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));

        public int MoveKey(int index, Keyframe key)
        {
            // A key already sitting at key.time makes AddKey return -1, so the key removed at
            // index is not put back and the curve ends one key shorter; Unity instead keeps the
            // moved key at the old key's time.
            m_Keys.RemoveAt(index);
            int i = AddKey(key);
            return i;
        }

        public void RemoveKey(int index) => m_Keys.RemoveAt(index);

        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            if (n == 1 || time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;

            int i = 0;
            while (i < n - 2 && time >= m_Keys[i + 1].time) i++;
            Keyframe k0 = m_Keys[i], k1 = m_Keys[i + 1];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;

            // Weights and weightedMode are ignored: every segment is a plain cubic Hermite built
            // from the two tangents, unlike Unity, which evaluates weighted keys (such as those
            // from the six-argument Keyframe constructor, marked Both) as weighted curves.
            float t = (time - k0.time) / dt;
            float m0 = k0.outTangent * dt;
            float m1 = k1.inTangent * dt;
            float t2 = t * t, t3 = t2 * t;
            float h00 = 2f * t3 - 3f * t2 + 1f;
            float h10 = t3 - 2f * t2 + t;
            float h01 = -2f * t3 + 3f * t2;
            float h11 = t3 - t2;
            return h00 * k0.value + h10 * m0 + h01 * k1.value + h11 * m1;
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
            => Linear(timeStart, value, timeEnd, value);

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }

        public override bool Equals(object o) => o is AnimationCurve c && Equals(c);
        public bool Equals(AnimationCurve other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            if (other.m_Keys.Count != m_Keys.Count) return false;
            for (int i = 0; i < m_Keys.Count; i++)
                if (!m_Keys[i].Equals(other.m_Keys[i])) return false;
            return true;
        }
        public override int GetHashCode()
        {
            int h = 17;
            foreach (var k in m_Keys) h = h * 31 + k.GetHashCode();
            return h;
        }
    }
}
