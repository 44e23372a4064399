/*
 * Turns each analytics call into a Debug.Log line prefixed with [TapMatch], so events, progress
 * and spends only reach the log; callers share the single static Instance.
 */
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch
{
    /// <summary>
    /// TapMatch's analytics: with no analytics service, each event is a log line
    /// </summary>
    internal class AnalyticsService
    {
        internal const string LevelFirstStarted = "level_first_started";
        internal const string LevelStarted = "level_started";
        internal const string GameOverDenied = "game_over_denied";

        internal enum Progress { Started, Completed, Failed }

        internal enum ItemType { Boost }

        internal static readonly AnalyticsService Instance = new AnalyticsService();

        internal void LogEvent(string name)
        {
            Debug.Log($"[TapMatch] {name}");
        }

        /// <summary>
        /// Writes the parameter as name=value after the event name, e.g. LogEvent(LevelStarted,
        /// "level", 3) logs "[TapMatch] level_started level=3".
        /// </summary>
        internal void LogEvent(string name, string parameter, int value)
        {
            Debug.Log($"[TapMatch] {name} {parameter}={value}");
        }

        internal void SetProgress(Progress progress, string level)
        {
            Debug.Log($"[TapMatch] progress {progress} {level}");
        }

        /// <summary>
        /// Arguments are joined by spaces in order, enums by their names.
        /// </summary>
        internal void TrackSpend(string category, ItemType itemType, string item, int amount, string currency)
        {
            Debug.Log($"[TapMatch] spend {category} {itemType} {item} {amount} {currency}");
        }
    }
}
