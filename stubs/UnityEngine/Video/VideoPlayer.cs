// Stand-in for Unity's UnityEngine.Video.VideoPlayer and VideoClip (Unity engine): prepare and play states over a real fetch of the source, no decoding or picture.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Video
{
    public enum VideoSource
    {
        VideoClip = 0,
        Url = 1
    }

    public sealed class VideoClip : Object
    {
        // A blank placeholder clip.
        public VideoClip() { }
    }

    public sealed class VideoPlayer : Behaviour
    {
        private VideoClip m_Clip;
        private string m_Url = "";

        [NonSerialized] private bool m_Prepared;
        [NonSerialized] private bool m_Playing;
        [NonSerialized] private bool m_PlayWhenPrepared;
        [NonSerialized] private Task<string> m_Fetch;

        // Where the video comes from: the clip, or the url (setting one does not change the source, as in Unity).
        public VideoSource source { get; set; } = VideoSource.VideoClip;

        public VideoClip clip
        {
            get { return m_Clip; }
            set { if (m_Clip != value) { m_Clip = value; Unload(); } }
        }

        public string url
        {
            get { return m_Url; }
            set { if (m_Url != value) { m_Url = value ?? ""; Unload(); } }
        }

        public bool playOnAwake { get; set; } = true;

        public bool isPrepared => m_Prepared;

        public bool isPlaying => m_Playing;

        public void Play()
        {
            if (m_Prepared) m_Playing = true;
            else { m_PlayWhenPrepared = true; Prepare(); }
        }

        public void Pause()
        {
            if (m_Prepared) m_Playing = false;
            else { m_PlayWhenPrepared = false; Prepare(); }
        }

        // Stops playback and drops what was loaded.
        public void Stop()
        {
            m_PlayWhenPrepared = false;
            Unload();
        }

        // Loads the source: a clip is ready on the next frame; a url is fetched (a file path or file:// from disk,
        // anything else over HTTP) and is ready, or fails with an error in the log, when the fetch ends.
        // With no clip or url there is nothing to load.
        private void Prepare()
        {
            if (m_Prepared || m_Fetch != null) return;
            string url = m_Url;
            if (source == VideoSource.Url && !string.IsNullOrEmpty(url)) m_Fetch = Task.Run(() => Fetch(url));
            else if (source == VideoSource.VideoClip && m_Clip != null) m_Fetch = Task.FromResult<string>(null);
        }

        private void Unload()
        {
            m_Prepared = false;
            m_Playing = false;
            m_Fetch = null;
        }

        private static string Fetch(string url)
        {
            try
            {
                Uri uri;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.IsFile)
                {
                    string path = uri != null && uri.IsFile ? uri.LocalPath : url;
                    return File.Exists(path) ? null : "VideoPlayer cannot play url " + url + ": file not found";
                }
                using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                using (var response = http.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult())
                {
                    return response.IsSuccessStatusCode ? null : "VideoPlayer cannot play url " + url + ": HTTP " + (int)response.StatusCode;
                }
            }
            catch (Exception e)
            {
                return "VideoPlayer cannot play url " + url + ": " + e.Message;
            }
        }

        private void OnEnable()
        {
            if (playOnAwake) Play();
        }

        private void OnDisable()
        {
            m_PlayWhenPrepared = false;
            Unload();
        }

        private void Update()
        {
            if (m_Fetch == null || !m_Fetch.IsCompleted) return;
            string error = m_Fetch.Result;
            m_Fetch = null;
            if (error != null)
            {
                m_PlayWhenPrepared = false;
                Debug.LogError(error);
                return;
            }
            m_Prepared = true;
            if (m_PlayWhenPrepared) { m_PlayWhenPrepared = false; m_Playing = true; }
        }
    }
}
