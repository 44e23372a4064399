/*
 * Sends level, consent and session events to the shared Logstash tracker. Initialize subscribes to
 * the static events of Tracking. Each handler builds a field dictionary from GetFields with its
 * action name, adds its own values and passes the dictionary to Track. The three level events
 * share TrackLevel and differ only in action and time field.
 */
using System.Collections.Generic;
using CalveNor.Shared.Trackings;

namespace CalveNor.TalviDex.Trackings
{
    internal class TalviDexLogstashTracking : SharedLogstashTracking
    {
        public override void Initialize()
        {
            base.Initialize();
            Tracking.OnLevelBegin += OnLevelBegin;
            Tracking.OnLevelQuit += OnLevelQuit;
            Tracking.OnLevelFinished += OnLevelFinished;
            Tracking.OnStartConsent += OnStartConsent;
            Tracking.OnStartSession += OnStartSession;
        }

        private void OnLevelBegin(string levelName, string playType, string difficulty, int levelNumber, float menuTime)
        {
            // Begin reports the time spent in the menu under menu_time, while quit and finished
            // report play_time.
            TrackLevel("level_begin", levelName, playType, difficulty, levelNumber, "menu_time", menuTime);
        }

        private void OnLevelQuit(string levelName, string playType, string difficulty, int levelNumber, float playTime)
        {
            TrackLevel("level_quit", levelName, playType, difficulty, levelNumber, "play_time", playTime);
        }

        private void OnLevelFinished(string levelName, string playType, string difficulty, int levelNumber, float playTime)
        {
            TrackLevel("level_finished", levelName, playType, difficulty, levelNumber, "play_time", playTime);
        }

        // I campi di un evento di partita: quale gioco, come e da quanto
        private void TrackLevel(string action, string levelName, string playType, string difficulty, int levelNumber, string timeField, float time)
        {
            // Values set after GetFields replace any entry it already holds with the same key.
            var fields = GetFields(action);
            fields["level_name"] = levelName;
            fields["play_type"] = playType;
            fields["difficulty"] = difficulty;
            fields["level_number"] = levelNumber;
            // The time goes under the key chosen by the caller; for example, level_begin with
            // menuTime 12.5 yields menu_time = 12.5.
            fields[timeField] = time;
            Track(fields);
        }

        private void OnStartConsent(bool targetedAds)
        {
            var fields = GetFields("start_consent");
            fields["targeted_ads"] = targetedAds;
            Track(fields);
        }

        private void OnStartSession(int sessionCount)
        {
            var fields = GetFields("start_session");
            fields["session_count"] = sessionCount;
            Track(fields);
        }
        
        private protected override void PopulateFields(Dictionary<string, object> fields)
        {
            base.PopulateFields(fields);
            // Tracking sets this name before raising OnLevelBegin, so it holds the most recently
            // begun level; quit and finished do not change it.
            fields["last_started_level"] = Tracking.instance.lastStartedLevelName;
        }
    }
}
