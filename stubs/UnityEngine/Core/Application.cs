// Stand-in for Unity's UnityEngine.Application (Unity engine): app facts of an Android phone, a settable persistentDataPath, recorded OpenURL/Quit.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string s_PersistentDataPath;
        static readonly List<string> s_OpenedUrls = new List<string>();

        /// <summary>The app's data folder; the host or a test may point it elsewhere (default: a folder under the temp dir).</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                    s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent", productName.Replace(' ', '_'));
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            // Unity's persistentDataPath is read-only; here a setter lets the host redirect it,
            // and every read creates the folder.
            set { s_PersistentDataPath = value; }
        }

        public static string temporaryCachePath
        {
            get
            {
                string p = Path.Combine(persistentDataPath, "cache");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Data");
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        /// <summary>
        /// Fixed to Android; Unity reports the platform it actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => true;
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get; set; } = "1.0";
        public static string productName { get; set; } = "2 Player Games";
        public static string identifier { get; set; } = "com.twoplayergames.app";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;

        public static event LogCallback logMessageReceived;
        public static event Action quitting;
        public static event Func<bool> wantsToQuit;

        /// <summary>The URLs that OpenURL was asked to open (no browser is started).</summary>
        public static IReadOnlyList<string> OpenedUrls => s_OpenedUrls;
        /// <summary>Whether Quit was called.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>
        /// Only records the URL; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            s_OpenedUrls.Add(url);
        }

        public static void Quit() => Quit(0);

        /// <summary>
        /// No process ends here: the call sets QuitRequested, sends OnApplicationQuit and raises
        /// quitting, and once QuitRequested is set later calls do nothing.
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (QuitRequested) return;
            if (wantsToQuit != null)
            {
                foreach (Func<bool> f in wantsToQuit.GetInvocationList())
                    if (!f()) return;
            }
            QuitRequested = true;
            foreach (Behaviour b in Registry.Behaviours.ToArray())
                if (!b.m_Destroyed && b.gameObject != null && b.gameObject.activeInHierarchy) Messages.Call(b, "OnApplicationQuit");
            quitting?.Invoke();
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }


        internal static void Reset()
        {
            s_OpenedUrls.Clear();
            QuitRequested = false;
            Time.timeScale = 1f;
            targetFrameRate = -1;
            internetReachability = NetworkReachability.NotReachable;
        }
    }
}
