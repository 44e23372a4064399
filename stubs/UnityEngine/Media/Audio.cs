// Stand-in for Unity's UnityEngine.AudioClip, AudioSource and AudioListener (Unity engine): playback state over unscaled time, no sound output.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private int m_Samples;
        private int m_Frequency = 44100;

        // A blank placeholder clip of length 0.
        public AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name,
                m_Samples = System.Math.Max(0, lengthSamples),
                m_Frequency = frequency
            };
        }

        public float length => m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f;

    }

    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1,
        Custom = 2
    }

    public sealed class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private float m_Volume = 1f;
        private float m_Pitch = 1f;
        private float m_SpatialBlend;

        // Playback: the unscaled time at which position 0 of the clip played.
        [System.NonSerialized] private bool m_Playing;
        [System.NonSerialized] private bool m_Paused;
        [System.NonSerialized] private float m_StartTime;
        [System.NonSerialized] private float m_PausedPosition;
        [System.NonSerialized] private float m_OneShotsEnd = float.NegativeInfinity;

        private static float Now => Time.unscaledTime;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = Mathf.Clamp(value, -3f, 3f); }
        }

        public bool loop { get; set; }

        public bool playOnAwake { get; set; } = true;

        public float spatialBlend
        {
            get { return m_SpatialBlend; }
            set { m_SpatialBlend = Mathf.Clamp01(value); }
        }

        public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;

        // Distance beyond which a 3D sound stops getting quieter.
        public float maxDistance { get; set; } = 500f;

        private float ClipLength => m_Clip != null ? m_Clip.length : 0f;

        // True from Play until the clip's length has passed (looping clips play until stopped), or while a one-shot lasts.
        public bool isPlaying
        {
            get
            {
                if (m_Playing && !m_Paused)
                {
                    // Clip time here always advances at real speed, whatever the pitch. Unity
                    // plays a clip faster, slower or backwards with pitch, so when pitch is not 1
                    // this gives a different time and end of play than Unity.
                    if (loop || Now - m_StartTime < ClipLength) return true;
                    m_Playing = false;
                }
                return Now < m_OneShotsEnd;
            }
        }

        // Position in the clip, in seconds.
        public float time
        {
            get
            {
                if (m_Paused) return m_PausedPosition;
                if (!isPlaying || !m_Playing) return 0f;
                float t = Mathf.Max(0f, Now - m_StartTime);
                float len = ClipLength;
                return loop && len > 0f ? t % len : Mathf.Min(t, len);
            }
            set
            {
                float len = ClipLength;
                float t = Mathf.Clamp(value, 0f, len);
                if (m_Paused) m_PausedPosition = t;
                else m_StartTime = Now - t;
            }
        }

        public void Play()
        {
            if (m_Clip == null) return;
            m_Playing = true;
            m_Paused = false;
            m_StartTime = Now;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            m_OneShotsEnd = Mathf.Max(m_OneShotsEnd, Now + clip.length);
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_OneShotsEnd = float.NegativeInfinity;
        }

        public void Pause()
        {
            if (!m_Playing || m_Paused) return;
            m_PausedPosition = Mathf.Max(0f, Now - m_StartTime);
            m_Paused = true;
        }

        public void UnPause()
        {
            if (!m_Paused) return;
            m_Paused = false;
            m_StartTime = Now - m_PausedPosition;
        }

        // Like Unity: a new object with a source that plays the clip once there and is destroyed when it ends.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            PlayClipAtPoint(clip, position, 1f);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.spatialBlend = 1f;
            source.volume = volume;
            source.Play();
            Object.Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
        }

        private void OnEnable()
        {
            if (playOnAwake && m_Clip != null) Play();
        }

        private void OnDisable()
        {
            Stop();
        }
    }

    public sealed class AudioListener : Behaviour
    {
        private static float s_Volume = 1f;

        static AudioListener()
        {
            Frames.ResetHooks += () => s_Volume = 1f;
        }

        // Master volume of everything heard.
        public static float volume
        {
            get { return s_Volume; }
            set { s_Volume = Mathf.Clamp01(value); }
        }
    }
}
