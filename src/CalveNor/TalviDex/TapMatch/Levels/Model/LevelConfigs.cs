/*
 * Keeps an editable index of levels, each a LevelConfig with a chapter, a position and a file
 * path, loaded from a LevelsJson and written back by ToJson. Three lookups are kept in step:
 * configs grouped per chapter, configs by path and chapter numbers by path. A lazily built list of
 * all configs in chapter-then-position order backs the conversions between paths and level
 * numbers. Every method that adds, removes or re-keys a config clears that cached list and usually
 * calls FixPositions, which renumbers positions so they run on from one chapter to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalveNor.TalviDex.TapMatch.Levels.Model.Jsons;
using CalveNor.TalviDex.TapMatch.Shared.Extensions;
using CalveNor.TalviDex.TapMatch.Shared.Validations;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Levels.Model
{
    internal class LevelConfigs
    {
        #region [Fields]

        internal static readonly string LEVELS_JSON_FILENAME = "Levels";

        /// <summary>
        /// Per-chapter lists. GetLevelConfigsByChapter creates an empty list on first access, so
        /// merely asking for a chapter adds a key.
        /// </summary>
        private Dictionary<Chapter, List<LevelConfig>> levelConfigsByChapter;

        /// <summary>
        /// Path-to-config lookup. FixPositions swaps this dictionary for the one returned by
        /// Sorting.SortLevelConfigsByPath.
        /// </summary>
        private Dictionary<string, LevelConfig> levelConfigsByPath;

        /// <summary>
        /// Cached flattened ordering. Null means stale; InitializeLinearLevelConfigs rebuilds it on
        /// the next read.
        /// </summary>
        private List<LevelConfig> linearLevelConfigs;

        /// <summary>
        /// Maps a path to its chapter number; GetChapterNumber reads it.
        /// </summary>
        private Dictionary<string, int> levelNumbersByPath;


        internal event Action<string> OnChanged = delegate { };
        #endregion

        #region [Methods]

        /// <summary>
        /// The level configs of the levels index ("Levels"): each level's chapter, position and file
        /// </summary>
        internal LevelConfigs(LevelsJson levelsJson)
        {
            levelConfigsByChapter = new Dictionary<Chapter, List<LevelConfig>>();
            levelConfigsByPath = new Dictionary<string, LevelConfig>();
            levelNumbersByPath = new Dictionary<string, int>();

            foreach (var levelJson in levelsJson.levels)
            {
                // Enum.Parse throws when the chapter name is not a Chapter member, so a single bad
                // entry stops construction.
                var chapter = Enum.Parse<Chapter>(levelJson.chapter);
                // The enum's numeric value is used as the chapter number throughout, and ToJson
                // turns it back into the name.
                var levelConfig = new LevelConfig { chapterNumber = (int) chapter, position = levelJson.position, path = levelJson.path };

                GetLevelConfigsByChapter(chapter).Add(levelConfig);
                // If the json repeats a path, the later entry takes over both path maps, but both
                // configs stay in the chapter list.
                levelConfigsByPath[levelJson.path] = levelConfig;
                levelNumbersByPath[levelJson.path] = (int) chapter;
            }
        }

        internal int GetChapterNumber(string path)
        {
            // The indexer throws KeyNotFoundException for an unknown path; FindByPath is the form
            // that returns null instead.
            return levelNumbersByPath[path];
        }

        internal LevelConfig GetLevelConfig(string path)
        {
            var levelConfig = levelConfigsByPath[path];

            return levelConfig;
        }

        /// <summary>
        /// Builds the "chapter-position" label, for example chapter 2 position 5 gives "2-5".
        /// </summary>
        internal string GetTrackingName(string path)
        {
            var chapterNumber = GetChapterNumber(path);
            var levelConfig = GetLevelConfig(path);

            Validation.Instance.LongLevel(chapterNumber, levelConfig.position);
            return string.Format("{0}-{1}", chapterNumber, levelConfig.position);
        }

        /// <summary>
        /// Returns the zero-based index in the flattened order, or -1 when IndexOf does not find
        /// the config in that list.
        /// </summary>
        internal int GetLevelNumber(string path)
        {
            InitializeLinearLevelConfigs();

            return linearLevelConfigs.IndexOf(
                GetLevelConfig(path));
        }

        /// <summary>
        /// levelNumber must lie between 0 and the level count minus one, or the list indexer
        /// throws.
        /// </summary>
        internal string GetLevelPath(int levelNumber)
        {
            InitializeLinearLevelConfigs();

            return linearLevelConfigs[levelNumber].path;
        }

        /// <summary>
        /// Runs both validation checks on every config reachable by path, using its recorded
        /// chapter and position.
        /// </summary>
        private void Validate()
        {
            foreach (var levelConfig
                in levelConfigsByPath.Values)
            {
                var chapterNumber
                    = GetChapterNumber(levelConfig.path);

                Validation.Instance.LongLevelWithoutPath(
                    chapterNumber
                    , levelConfig.position
                    , $"The level config from the json is incorrect. The chapter {chapterNumber} and the position {levelConfig.position} doesn't exist.");
                Validation.Instance.LongLevel(chapterNumber, levelConfig.position);
            }
        }

        /// <summary>
        /// Concatenates each chapter's configs, chapters in Sorting.SortChapters order and levels
        /// in Sorting.SortLevelConfigs order, and caches the result until a mutator sets it back to
        /// null.
        /// </summary>
        private void InitializeLinearLevelConfigs()
        {
            if (linearLevelConfigs != null)
                return;

            linearLevelConfigs = new List<LevelConfig>();

            var chapters = levelConfigsByChapter.Keys.ToList();
            var levelConfigs = new List<LevelConfig>();
            var sortedChapters = Sorting.SortChapters(chapters);

            foreach (var chapter in sortedChapters)
            {
                var chapterLevelConfigs = levelConfigsByChapter[chapter];
                var sortedChapterLevelConfigs
                    = Sorting.SortLevelConfigs(chapterLevelConfigs);

                levelConfigs.AddRange(sortedChapterLevelConfigs);
            }

            linearLevelConfigs = levelConfigs;
        }

        /// <summary>
        /// Builds the same chapter-then-level ordering as the cache but does not store it, and
        /// returns its first entry, or null when no chapter holds any config.
        /// </summary>
        internal LevelConfig FindOrInitializeFirstAvailable()
        {
            var chapters = levelConfigsByChapter.Keys.ToList();
            var levelConfigs = new List<LevelConfig>();
            var sortedChapters = Sorting.SortChapters(chapters);

            foreach (var chapter in sortedChapters)
            {
                var chapterLevelConfigs = levelConfigsByChapter[chapter];
                var sortedChapterLevelConfigs
                    = Sorting.SortLevelConfigs(chapterLevelConfigs);

                levelConfigs.AddRange(sortedChapterLevelConfigs);
            }

            if (levelConfigs.Count == 0)
                return null;

            return levelConfigs[0];
        }

        internal void Remove(string path)
        {
            var levelConfig = FindByPath(path);

            if (levelConfig == null)
                return;

            // Maps the path back to its chapter and casts the stored number to the enum to reach
            // the right list.
            var chapterNumber = GetChapterNumber(path);
            var chapter = (Chapter) chapterNumber;

            var chapterLevelConfigs = levelConfigsByChapter[chapter];

            chapterLevelConfigs.Remove(levelConfig);

            // An emptied chapter is removed outright; otherwise positions are renumbered, starting
            // from Chapter.One and recursing through Chapter.Five.
            if (chapterLevelConfigs.Count == 0)
                levelConfigsByChapter.Remove(chapter);
            else
                FixPositions(Chapter.One);

            levelConfigsByPath.Remove(path);
            linearLevelConfigs = null;
            levelNumbersByPath.Remove(path);
        }

        /// <summary>
        /// Returns the chapter's config at that position if one exists; otherwise it adds a config
        /// with no path, which is therefore absent from the path maps and from ToJson.
        /// </summary>
        internal LevelConfig FindOrInitialize(int chapterNumber, int position)
        {
            var chapter = (Chapter) chapterNumber;
            var levelConfigs = GetLevelConfigsByChapter(chapter);

            var index = levelConfigs.FindIndex(x => x.position == position);

            if (index != -1)
                return levelConfigs[index];

            var levelConfig = new LevelConfig
            {
                chapterNumber = (int) chapter
              , difficulty = Difficulty.Long
              , position = position
            };

            levelConfigs.Add(
                levelConfig);

            // Renumbering can change the new config's position, so the returned object may not
            // keep the position that was asked for.
            FixPositions(chapter);

            levelConfigs = Sorting.SortLevelConfigs(levelConfigs);

            linearLevelConfigs = null;

            return levelConfig;
        }

        private List<LevelConfig> GetLevelConfigsByChapter(Chapter chapter)
        {
            if (levelConfigsByChapter.TryGetValue(chapter, out var existingLevelConfigs))
                return existingLevelConfigs;

            var levelConfigs = new List<LevelConfig>();
            levelConfigsByChapter[chapter] = levelConfigs;

            return levelConfigs;
        }

        /// <summary>
        /// ContainsKey is checked first so a read for an unknown chapter returns a fresh empty list
        /// instead of adding a key; a known chapter returns its live list.
        /// </summary>
        internal IEnumerable<LevelConfig> FindAllByChapter(int chapterNumber)
        {
            var chapter = (Chapter) chapterNumber;

            if (levelConfigsByChapter.ContainsKey(chapter))
                return GetLevelConfigsByChapter(chapter);

            return new List<LevelConfig>();
        }

        /// <summary>
        /// Lazily yields every config grouped by chapter, in the dictionary's own enumeration
        /// order, without sorting.
        /// </summary>
        internal IEnumerable<LevelConfig> GetAllSorted()
        {
            foreach (var chapterLevelConfigs in levelConfigsByChapter)
            {
                foreach (var levelConfig in chapterLevelConfigs.Value)
                    yield return levelConfig;
            }
        }

        /// <summary>
        /// Gives the level at a position a new path, or creates one there when that position is
        /// free in the chapter.
        /// </summary>
        internal void ReplaceAtPosition(
            int chapterNumber
          , int position
          , string path)
        {
            var chapter = (Chapter) chapterNumber;
            var levelConfigs = GetLevelConfigsByChapter(chapter);

            var levelConfig = levelConfigs.Find(x => x.position == position);

            if (levelConfig != null)
            {
                // The first path entry whose position matches is re-keyed under the new path; the
                // match checks position only, not chapter.
                foreach (var p in levelConfigsByPath.Keys)
                {
                    if (!levelConfigsByPath.TryGetValue(p,
                            out var currentLevelConfig) || currentLevelConfig
                        .position !=
                        position)
                        continue;

                    levelConfigsByPath.Remove(p);
                    levelConfigsByPath[path] = currentLevelConfig;
                    currentLevelConfig.path = path;
                    levelNumbersByPath.Remove(p);
                    levelNumbersByPath[path] = currentLevelConfig.chapterNumber;

                    linearLevelConfigs = null;

                    break;
                }
            }
            else
            {
                levelConfig = new LevelConfig
                {
                    chapterNumber = (int) chapter
                  , difficulty = Difficulty.Long
                  , position = position
                  , path = path
                };

                levelConfigsByPath[path] = levelConfig;
                levelNumbersByPath[path] = (int) chapter;

                linearLevelConfigs = null;

                levelConfigs.Add(levelConfig);
                levelConfigs = Sorting.SortLevelConfigs(levelConfigs);
            }

            FixPositions(chapter);
            linearLevelConfigs = null;
        }

        /// <summary>
        /// Inserts a new config at a position. For example, inserting at 2 into positions 1,2,3
        /// moves the old 2 up to 3 next to the old 3, and FixPositions then renumbers the chapter
        /// consecutively in Sorting.SortLevelConfigs order.
        /// </summary>
        internal void InsertAtPosition(int chapterNumber, int position, string path)
        {
            var chapter = (Chapter) chapterNumber;
            var levelConfigs = GetLevelConfigsByChapter(chapter);

            var index = levelConfigs.FindIndex(x => x.position == position);

            if (index != -1)
            {
                var levelConfig = levelConfigs[index];

                levelConfig.position += 1;
            }

            var newLevelConfig = new LevelConfig
            {
                chapterNumber = (int) chapter
              , difficulty = Difficulty.Long
              , position = position
              , path = path
            };

            levelConfigsByPath[path] = newLevelConfig;
            levelNumbersByPath[path] = (int) chapter;
            linearLevelConfigs = null;
            levelConfigs.Add(newLevelConfig);

            FixPositions(chapter);
            levelConfigs = Sorting.SortLevelConfigs(levelConfigs);

            linearLevelConfigs = null;
        }

        /// <summary>
        /// Renumbers this chapter, then recurses with chapter + 1 until Chapter.Five, so every
        /// later chapter is renumbered too; a chapter with no list is skipped but the recursion
        /// goes on.
        /// </summary>
        private void FixPositions(Chapter chapter)
        {
            var chapters = levelConfigsByChapter.Keys.ToList();
            var sortedChapters = Sorting.SortChapters(chapters);

            if (!levelConfigsByChapter.TryGetValue(chapter, out var levelConfigs))
            {
                if (chapter != Chapter.Five)
                    FixPositions(chapter + 1);

                return;
            }

            var sortedLevelConfigs = Sorting.SortLevelConfigs(levelConfigs);
            int position;
            var index = sortedChapters.IndexOf(chapter);

            // The first chapter in sorted order, at index 0, starts counting from 0, so its levels
            // become 1, 2, 3 and so on.
            if (index <= 0)
                position = 0;
            else
            {
                var previousSortedChapter = sortedChapters[index - 1];
                var previousSortedLevelConfigs
                    = Sorting.SortLevelConfigs(
                        levelConfigsByChapter[previousSortedChapter]);

                // A later chapter continues from the position of the last entry of the previous
                // chapter. For example, if chapter One ends at 3, chapter Two's two levels become
                // 4 and 5.
                position
                    = previousSortedLevelConfigs[previousSortedLevelConfigs.Count - 1]
                        .position;
            }

            var improvedLevelConfigsByPath = Sorting.SortLevelConfigsByPath(
                levelConfigsByPath
              , x => x.Value);

            // The pre-increment gives the first level start + 1.
            foreach (var levelConfig in sortedLevelConfigs)
                levelConfig.position = ++position;

            levelConfigsByChapter[chapter] = sortedLevelConfigs;
            levelConfigsByPath = improvedLevelConfigsByPath;

            if (chapter != Chapter.Five)
                FixPositions(chapter + 1);
        }

        internal LevelConfig FindByPath(string path)
        {
            if (!levelConfigsByPath.TryGetValue(path,
                    out var levelConfig))
                return null;

            return levelConfig;
        }

        /// <summary>
        /// Only configs registered by path are written, with the chapter given as its enum name so
        /// the constructor's Enum.Parse can read it back.
        /// </summary>
        internal LevelsJson ToJson()
        {
            var levelsJson = new LevelsJson
            {
                levels = levelConfigsByPath.Select(x => new LevelsLevelJson
                {
                    path = x.Key
                  , chapter = ((Chapter)x.Value.chapterNumber).ToString()
                  , position = x.Value.position
                }).ToArray()
            };

            return levelsJson;
        }
        #endregion
    }
}
