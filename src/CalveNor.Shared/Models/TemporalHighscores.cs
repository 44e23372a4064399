/*
 * Keeps the best scores for one game and level: an all-time best, plus a rolling list of daily
 * bests whose last slot is today, all stored in PlayerPrefs. FindOrInitialize builds each instance
 * once, loads it and runs Normalize to roll the daily list forward to today before anything reads
 * it. TrackScore raises today's slot and the all-time best, then saves. Periodo returns views
 * whose score reads either the all-time best or the best of the last N days.
 */
using System;
using System.Collections.Generic;
using CalveNor.Shared.Helpers;
using UnityEngine;

namespace CalveNor.Shared.Models
{
    internal class TemporalHighscores : ModelBase
    {
        private static readonly string DAILY_SCORES_PREF = RemoteConfigs.prefsStoragePrefix + "DailyTemporalHighscores@";
        private static readonly string ALL_TIME_HIGHSCORE_PREF = RemoteConfigs.prefsStoragePrefix + "AllTimeTemporalHighscores@";
        private static readonly string DATE_OF_LAST_DAILY_SCORE_AT_PREF = RemoteConfigs.prefsStoragePrefix + "DateOfLastDailyScoreWasRecordedFor@";

        internal string gameId { get; private set; }
        internal int level { get; private set; }

        List<int> dailyScores;
        int allTimeHighscore = 0;
        DateTime dateOfLastDailyScore;

        /// <summary>
        /// One instance per game and level for the whole process, so every caller shares the same
        /// data.
        /// </summary>
        static Dictionary<string, TemporalHighscores> temporalHighscoresByStorageId = new Dictionary<string, TemporalHighscores>();

        static string GetStorageId(string gameId, int level)
        {
            // Used only as a cache key: game "abc" at level 2 gives "abc#2". PlayerPrefs keys are
            // built with "@" in Load and Save instead.
            return gameId + "#" + level;
        }

        internal static TemporalHighscores FindOrInitialize(string gameId)
        {
            return FindOrInitialize(gameId, 1);
        }

        internal static TemporalHighscores FindOrInitialize(string gameId, int level)
        {
            string storageId = GetStorageId(gameId, level);
            if (!temporalHighscoresByStorageId.ContainsKey(storageId))
            {
                TemporalHighscores temporalHighscores = new TemporalHighscores();
                temporalHighscores.gameId = gameId;
                temporalHighscores.level = level;
                // Load must come before Normalize, which pads or trims the loaded list, rolls it
                // forward and saves if anything changed.
                temporalHighscores.Load();
                temporalHighscores.Normalize();

                temporalHighscoresByStorageId[storageId] = temporalHighscores;
            }

            return temporalHighscoresByStorageId[storageId];
        }

        internal int GetAllTime()
        {
            // A view holds its own copy of this int, so it reads its source's value to see bests
            // tracked after the view was made.
            return origine != null ? origine.allTimeHighscore : allTimeHighscore;
        }

        // Il periodo del record che score legge, in giorni (0: di sempre); Periodo ne dà una vista
        private int giorni;
        private TemporalHighscores origine;

        /// <summary>
        /// With giorni 7 this is the best of the last seven daily slots; above 30 or below 0,
        /// GetLastDays gives 0.
        /// </summary>
        internal int score => giorni == 0 ? GetAllTime() : GetLastDays(giorni);

        internal TemporalHighscores Periodo(int giorni)
        {
            // MemberwiseClone is shallow, so the view shares the dailyScores list with its source
            // and sees later daily updates.
            var vista = (TemporalHighscores)MemberwiseClone();
            vista.giorni = giorni;
            // A view made from a view still points at the first real instance.
            vista.origine = origine ?? this;
            return vista;
        }

        internal int GetToday()
        {
            return GetLastDays(1);
        }

        internal int GetWeek()
        {
            return GetLastDays(7);
        }

        internal int GetMonth()
        {
            return GetLastDays(30);
        }

        internal void TrackScore(int score)
        {
            // A stored 0 counts as no record, so the first tracked score is taken whatever its
            // value.
            if (allTimeHighscore == 0 || allTimeHighscore < score)
            {
                allTimeHighscore = score;

                Save();
            }

            // Normalize makes the last slot today's. For example, slot 1 and score 40 makes it 40,
            // and a later 25 leaves it at 40.
            if (dailyScores[dailyScores.Count - 1] < score)
            {
                dailyScores[dailyScores.Count - 1] = score;

                Save();
            }
        }

        private int GetLastDays(int days)
        {
            int result = 0;

            // Outside 1..30 the result is 0; this range keeps the loop index from going below 0
            // when the list holds 30 entries.
            if (days <= 0 || days > 30) return result;

            // Walks back from today's slot: with 7 days over 30 entries it reads indices 29 down
            // to 23 and keeps the largest, never below 0.
            for (int i = dailyScores.Count - 1; i >= dailyScores.Count - days; i--)
            {
                result = Mathf.Max(result, dailyScores[i]);
            }

            return result;
        }

        private void Normalize()
        {
            bool changed = false;

            // A short list gets zeros at the front, the oldest end, and the all-time best is
            // cleared; a long list drops its oldest entries.
            if (dailyScores.Count != 30)
            {
                if (dailyScores.Count < 30)
                {
                    dailyScores.InsertRange(0, new int[30 - dailyScores.Count]);
                    allTimeHighscore = 0;
                }
                else
                {
                    dailyScores.RemoveRange(0, dailyScores.Count - 30);
                }

                changed = true;
            }

            // Compares local calendar days, so the list rolls only once per day; the oldest slot
            // is dropped before the new ones are appended.
            if (dateOfLastDailyScore.ToString("yyyy-MM-dd") != DateTime.Now.ToString("yyyy-MM-dd"))
            {
                DateTime dateOfLastDailyScorePlus30 = DateTime.Now.AddDays(-30);

                dailyScores.RemoveAt(0);

                // The last record is more than 30 days old: today's slot starts at 1 and the
                // all-time best is reset to 0.
                if (dateOfLastDailyScorePlus30 > dateOfLastDailyScore)
                {
                    dailyScores.Add(1);

                    allTimeHighscore = 0;
                }
                else if (dateOfLastDailyScorePlus30.AddDays(1) > dateOfLastDailyScore)
                {
                    dailyScores.Add(1);

                    foreach (var score in dailyScores) allTimeHighscore = Mathf.Max(allTimeHighscore, score);
                }
                else
                {
                    // Adds one 0 per day skipped: a last record three days ago adds zeros for the
                    // two days in between, then today's 1; a record from yesterday adds none.
                    for (DateTime dayIt = dateOfLastDailyScore.Date.AddDays(2); dayIt <= DateTime.Now; dayIt = dayIt.AddDays(1))
                    {
                        dailyScores.Add(0);
                    }
                    dailyScores.Add(1);

                    foreach (var score in dailyScores) allTimeHighscore = Mathf.Max(allTimeHighscore, score);
                }

                // Stamping the current time makes later calls on the same day skip the roll.
                dateOfLastDailyScore = DateTime.Now;
                changed = true;
            }

            if (changed) Save();
        }

        internal override void Load()
        {
            // Each key ends in game and level, such as "abc@2", so every pair has its own three
            // entries.
            dailyScores = PlayerPrefsUtils.GetTemporalHighscores_From(DAILY_SCORES_PREF + gameId + "@" + level);
            allTimeHighscore = PlayerPrefs.GetInt(ALL_TIME_HIGHSCORE_PREF + gameId + "@" + level);
            dateOfLastDailyScore = PlayerPrefsUtils.GetDateTimeFromString_From(DATE_OF_LAST_DAILY_SCORE_AT_PREF + gameId + "@" + level);
        }

        internal override void Save()
        {
            PlayerPrefsUtils.SetTemporalHighscores(DAILY_SCORES_PREF + gameId + "@" + level, dailyScores);
            PlayerPrefs.SetInt(ALL_TIME_HIGHSCORE_PREF + gameId + "@" + level, allTimeHighscore);
            PlayerPrefsUtils.SetDateTimeToString(DATE_OF_LAST_DAILY_SCORE_AT_PREF + gameId + "@" + level, dateOfLastDailyScore);
        }
    }
}
