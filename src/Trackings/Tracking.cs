/*
 * Central entry point for game analytics. A lazily created singleton's Track methods raise static
 * events, and trackers such as the Logstash one subscribe to them. It also remembers the name of
 * the last level begun, so trackers can read it when building their fields.
 */
using System;
using CalveNor.TalviDex.Extensions;
using CalveNor.TalviDex.Models;
using CalveNor.Shared.Trackings;
using CalveNor.TalviDex.Model;

namespace CalveNor.TalviDex.Trackings
{
    internal class Tracking : TrackingBase
    {
        private static Tracking _instance;
        /// <summary>
        /// Created on first access; the constructor is private, so this is the only instance.
        /// </summary>
        internal static Tracking instance => _instance ?? (_instance = new Tracking());

        /// <summary>
        /// Each event starts with an empty handler, so it is not null even when nothing has
        /// subscribed.
        /// </summary>
        internal static event Action<string, string, string, int, float> OnLevelBegin = delegate { };
        internal static event Action<string, string, string, int, float> OnLevelFinished = delegate { };
        internal static event Action<string, string, string, int, float> OnLevelQuit = delegate { };
        internal static event Action<bool> OnStartConsent = delegate { };
        internal static event Action<int> OnStartSession = delegate { };

        internal string lastStartedLevelName { get; private set; }

        private Tracking()
        {

        }

        internal void TrackLevelBegin(string levelName, string playType, string difficulty, int levelNumber, float menuTime)
        {
            // Stored before the event is raised, so handlers reading lastStartedLevelName already
            // see this level; quit and finished leave it unchanged.
            lastStartedLevelName = levelName;
            OnLevelBegin?.SafeInvoke(levelName, playType, difficulty, levelNumber, menuTime);
        }
        internal void TrackLevelQuit(string levelName, string playType, string difficulty, int levelNumber, float playTime)
        {
            OnLevelQuit?.SafeInvoke(levelName, playType, difficulty, levelNumber, playTime);
        }
        internal void TrackLevelFinished(string levelName, string playType, string difficulty, int levelNumber, float playTime)
        {
            OnLevelFinished?.SafeInvoke(levelName, playType, difficulty, levelNumber, playTime);
        }
        internal void TrackStartConsent(bool targetedAds)
        {
            OnStartConsent?.SafeInvoke(targetedAds);
        }
        internal void TrackStartSession(int sessionCount)
        {
            OnStartSession?.SafeInvoke(sessionCount);
        }

    }
}
