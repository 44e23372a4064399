// Stand-in for Unity's UnityEngine.ParticleSystem and ParticleSystemRenderer (Unity engine): play state and a count of live particles over game time, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    public enum ParticleSystemCurveMode
    {
        Constant = 0,
        Curve = 1,
        TwoCurves = 2,
        TwoConstants = 3
    }

    public enum ParticleSystemGradientMode
    {
        Color = 0,
        Gradient = 1,
        TwoColors = 2,
        TwoGradients = 3,
        RandomColor = 4
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public sealed class ParticleSystem : Component
    {
        // Settings, with Unity's defaults for a new system.
        private float m_Duration = 5f;
        private bool m_Loop = true;
        private bool m_PlayOnAwake = true;
        private MinMaxCurve m_StartLifetime = 5f;
        private MinMaxGradient m_StartColor = Color.white;
        /// <summary>
        /// The cap is fixed in this stub. In Unity it is main.maxParticles, which is 1000 by
        /// default and can be changed.
        /// </summary>
        private const int k_MaxParticles = 1000;
        private bool m_EmissionEnabled = true;
        private MinMaxCurve m_RateOverTime = 10f;
        private bool m_TrailsEnabled;
        private MinMaxGradient m_TrailColorOverLifetime = Color.white;

        // Simulation: system time since Play, and the system time at which each live particle dies.
        [System.NonSerialized] private bool m_Playing;
        [System.NonSerialized] private bool m_Controlled;
        [System.NonSerialized] private bool m_SeenInactive;
        [System.NonSerialized] private float m_Time;
        [System.NonSerialized] private float m_EmitCarry;
        [System.NonSerialized] private float m_LastGameTime = float.NaN;
        [System.NonSerialized] private List<float> m_Deaths = new List<float>();

        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode { get; set; }
            /// <summary>
            /// In this stub, constant is stored apart from constantMax; in Unity they are the same
            /// value, so setting either one there changes both.
            /// </summary>
            public float constant { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }

            public MinMaxCurve(float constant)
            {
                mode = ParticleSystemCurveMode.Constant;
                this.constant = constant;
                constantMin = 0f;
                constantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                mode = ParticleSystemCurveMode.TwoConstants;
                constant = max;
                constantMin = min;
                constantMax = max;
            }

            /// <summary>
            /// Every particle gets this one value, whether it comes from emission or Emit.
            /// TwoConstants gives the midpoint (2 and 4 give 3), and the curve modes fall back to
            /// constant. Unity instead picks a random value for each particle, or evaluates the
            /// curves.
            /// </summary>
            internal float Mean => mode == ParticleSystemCurveMode.TwoConstants ? (constantMin + constantMax) * 0.5f : constant;

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode { get; set; }
            /// <summary>
            /// In this stub, color is stored apart from colorMax; in Unity the two read and write
            /// the same value.
            /// </summary>
            public Color color { get; set; }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
            public Gradient gradient { get; set; }

            public MinMaxGradient(Color color)
            {
                mode = ParticleSystemGradientMode.Color;
                this.color = color;
                colorMin = Color.black;
                colorMax = color;
                gradient = null;
            }

            public MinMaxGradient(Color min, Color max)
            {
                mode = ParticleSystemGradientMode.TwoColors;
                color = max;
                colorMin = min;
                colorMax = max;
                gradient = null;
            }

            public MinMaxGradient(Gradient gradient)
            {
                mode = ParticleSystemGradientMode.Gradient;
                color = Color.white;
                colorMin = Color.black;
                colorMax = Color.white;
                this.gradient = gradient;
            }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);

            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }

        // The modules are views on their system, as in Unity: setting through a copy changes the system.
        public struct MainModule
        {
            internal ParticleSystem m_ParticleSystem;

            public float duration
            {
                get { return m_ParticleSystem.m_Duration; }
                // This stub accepts a new duration at any time and only raises it to at least
                // 0.05. Unity refuses to change the duration while the system is playing and logs
                // an error instead.
                set { m_ParticleSystem.m_Duration = Mathf.Max(0.05f, value); }
            }

            public bool loop
            {
                get { return m_ParticleSystem.m_Loop; }
                set { m_ParticleSystem.m_Loop = value; }
            }

            public bool playOnAwake
            {
                get { return m_ParticleSystem.m_PlayOnAwake; }
                set { m_ParticleSystem.m_PlayOnAwake = value; }
            }

            public MinMaxCurve startLifetime
            {
                get { return m_ParticleSystem.m_StartLifetime; }
                set { m_ParticleSystem.m_StartLifetime = value; }
            }

            public MinMaxGradient startColor
            {
                get { return m_ParticleSystem.m_StartColor; }
                set { m_ParticleSystem.m_StartColor = value; }
            }
        }

        public struct EmissionModule
        {
            internal ParticleSystem m_ParticleSystem;

            public bool enabled
            {
                get { return m_ParticleSystem.m_EmissionEnabled; }
                set { m_ParticleSystem.m_EmissionEnabled = value; }
            }

            // Particles emitted per second of system time.
            public MinMaxCurve rateOverTime
            {
                get { return m_ParticleSystem.m_RateOverTime; }
                set { m_ParticleSystem.m_RateOverTime = value; }
            }
        }

        public struct TrailModule
        {
            internal ParticleSystem m_ParticleSystem;

            public bool enabled
            {
                get { return m_ParticleSystem.m_TrailsEnabled; }
                set { m_ParticleSystem.m_TrailsEnabled = value; }
            }

            public MinMaxGradient colorOverLifetime
            {
                get { return m_ParticleSystem.m_TrailColorOverLifetime; }
                set { m_ParticleSystem.m_TrailColorOverLifetime = value; }
            }
        }

        public MainModule main => new MainModule { m_ParticleSystem = this };

        /// <summary>The older shortcut for main.startColor (a plain colour).</summary>
        public Color startColor
        {
            get { return m_StartColor.color; }
            set { m_StartColor = value; }
        }

        public EmissionModule emission => new EmissionModule { m_ParticleSystem = this };

        public TrailModule trails => new TrailModule { m_ParticleSystem = this };

        public bool isPlaying
        {
            get { Simulate(); return m_Playing; }
        }

        public void Play(bool withChildren = true)
        {
            Simulate();
            m_Controlled = true;
            m_SeenInactive = false;
            if (!m_Playing) Restart();
            if (withChildren) foreach (var child in Children()) child.Play(false);
        }

        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            Simulate();
            m_Controlled = true;
            m_Playing = false;
            if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) m_Deaths.Clear();
            if (withChildren) foreach (var child in Children()) child.Stop(false, stopBehavior);
        }

        // Emits count particles at once, playing or not.
        public void Emit(int count)
        {
            Simulate();
            for (int i = 0; i < count && m_Deaths.Count < k_MaxParticles; i++) m_Deaths.Add(m_Time + m_StartLifetime.Mean);
        }

        // Starts the system's clock again from 0; particles still alive keep their remaining life.
        private void Restart()
        {
            for (int i = 0; i < m_Deaths.Count; i++) m_Deaths[i] -= m_Time;
            m_Time = 0f;
            m_EmitCarry = 0f;
            m_Playing = true;
        }

        private IEnumerable<ParticleSystem> Children()
        {
            foreach (var ps in GetComponentsInChildren<ParticleSystem>())
            {
                if (ps != this) yield return ps;
            }
        }

        // Brings the system up to the current game time: it runs only while its object is active,
        // and starts by itself (playOnAwake) when its object is active and no script has started or stopped it since.
        private void Simulate()
        {
            float now = Time.time;
            float last = float.IsNaN(m_LastGameTime) ? now : m_LastGameTime;
            m_LastGameTime = now;
            if (gameObject == null || !gameObject.activeInHierarchy)
            {
                m_SeenInactive = true;
                return;
            }
            if (m_PlayOnAwake && (!m_Controlled || m_SeenInactive) && !m_Playing)
            {
                m_Controlled = true;
                Restart();
                last = now;
            }
            m_SeenInactive = false;
            float remaining = now - last;
            const float step = 1f / 60f;
            while (remaining > 0f)
            {
                float dt = Mathf.Min(step, remaining);
                remaining -= dt;
                if (m_Playing)
                {
                    bool emitting = m_EmissionEnabled && (m_Loop || m_Time < m_Duration);
                    if (emitting)
                    {
                        float window = m_Loop ? dt : Mathf.Min(dt, m_Duration - m_Time);
                        m_EmitCarry += m_RateOverTime.Mean * window;
                        while (m_EmitCarry >= 1f)
                        {
                            m_EmitCarry -= 1f;
                            if (m_Deaths.Count < k_MaxParticles) m_Deaths.Add(m_Time + m_StartLifetime.Mean);
                        }
                    }
                }
                m_Time += dt;
                m_Deaths.RemoveAll(d => d <= m_Time);
                // A system that does not loop stops once its duration is over and its particles are gone.
                if (m_Playing && !m_Loop && m_Time >= m_Duration && m_Deaths.Count == 0) m_Playing = false;
            }
        }
    }
}
