// Stand-in for Unity's legacy UnityEngine.Animation, AnimationState and AnimationClip (Unity engine): clip states with time and speed, animating nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1
    }

    public class AnimationClip : Object
    {
        private float m_Length;

        // A blank placeholder clip of length 0; SetCurve gives it keys and so a length.
        public AnimationClip() { }

        // Seconds up to the last key of its curves.
        public float length => m_Length;

        // Animates a property of the object at relativePath with the curve (nothing is animated here, but the clip lasts as long as its curves).
        public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
        {
            if (curve == null || curve.length == 0) return;
            m_Length = Mathf.Max(m_Length, curve[curve.length - 1].time);
        }

        public WrapMode wrapMode { get; set; } = WrapMode.Default;
    }

    public sealed class AnimationState
    {
        [System.NonSerialized] internal bool m_Playing;

        internal AnimationState(string name, AnimationClip clip)
        {
            this.name = name;
            this.clip = clip;
        }

        public string name { get; }

        public AnimationClip clip { get; }

        public float speed { get; set; } = 1f;

        // Seconds from the start of the clip.
        [field: System.NonSerialized]
        public float time { get; set; }

        public float length => clip != null ? clip.length : 0f;

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    public sealed class Animation : Behaviour
    {
        private List<AnimationState> m_States = new List<AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                foreach (var s in m_States) if (s.name == name) return s;
                return null;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            var old = this[newName];
            if (old != null) m_States.Remove(old);
            m_States.Add(new AnimationState(newName, clip));
        }

        public bool isPlaying
        {
            get
            {
                foreach (var s in m_States) if (s.m_Playing) return true;
                return false;
            }
        }

        // Like Unity (PlayMode.StopSameLayer): stops the other states and plays this one from where its time stands.
        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The AnimationClip '" + animation + "' used by the Animation component '" + name + "' could not be found!");
                return false;
            }
            foreach (var s in m_States)
            {
                if (s != state) { s.m_Playing = false; s.time = 0f; }
            }
            if (!state.m_Playing && state.length > 0f && state.time >= state.length && state.speed >= 0f) state.time = 0f;
            state.m_Playing = true;
            return true;
        }

        private void Update()
        {
            foreach (var s in m_States)
            {
                if (!s.m_Playing) continue;
                s.time += Time.deltaTime * s.speed;
                var mode = s.clip != null ? s.clip.wrapMode : WrapMode.Default;
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) continue;
                if ((s.speed >= 0f && s.time >= s.length) || (s.speed < 0f && s.time <= 0f))
                {
                    s.m_Playing = false;
                    s.time = 0f;
                }
            }
        }
    }
}
