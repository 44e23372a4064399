using System;
using System.Collections.Generic;
using System.Linq;
using CalveNor.TalviDex.TapMatch.Levels.Model;

namespace CalveNor.TalviDex.TapMatch.Shared.Extensions
{
    /// <summary>
    /// The orders of the chapters and of the level configs (by their position)
    /// </summary>
    internal static class Sorting
    {
        internal static List<Chapter> SortChapters(List<Chapter> chapters)
        {
            // Chapter is an enum, so chapters sort by their underlying number, and the input list
            // is left unchanged.
            return chapters.OrderBy(chapter => chapter).ToList();
        }

        internal static List<LevelConfig> SortLevelConfigs(List<LevelConfig> levelConfigs)
        {
            // OrderBy is stable, so configs with equal positions keep their input order.
            return levelConfigs.OrderBy(levelConfig => levelConfig.position).ToList();
        }

        internal static Dictionary<string, LevelConfig> SortLevelConfigsByPath(
            Dictionary<string, LevelConfig> levelConfigsByPath, Func<KeyValuePair<string, LevelConfig>, LevelConfig> selector)
        {
            // The selector picks the config to sort on from each pair. Configs sort by chapter,
            // then by position within the chapter. Keys and values are copied unchanged.
            return levelConfigsByPath.OrderBy(pair => selector(pair).chapterNumber).ThenBy(pair => selector(pair).position)
                .ToDictionary(pair => pair.Key, pair => pair.Value);
        }
    }
}

namespace CalveNor.TalviDex.TapMatch.Shared.Validations
{
    using UnityEngine;

    /// <summary>
    /// The checks of the level configs: a level has a chapter (one to five) and a position from 1; a wrong one is logged
    /// </summary>
    internal class Validation
    {
        internal static readonly Validation Instance = new Validation();

        internal void LongLevel(int chapterNumber, int position)
        {
            // The message names the level as chapter-position, for example "Level 2-7 doesn't
            // exist."
            LongLevelWithoutPath(chapterNumber, position, $"Level {chapterNumber}-{position} doesn't exist.");
        }

        internal void LongLevelWithoutPath(int chapterNumber, int position, string message)
        {
            // The valid range is chapter One to Five by enum value and position 1 or more. A level
            // outside it is only logged and nothing is thrown, so callers carry on.
            if (chapterNumber < (int) Chapter.One || chapterNumber > (int) Chapter.Five || position < 1)
                Debug.LogError(message);
        }
    }
}
