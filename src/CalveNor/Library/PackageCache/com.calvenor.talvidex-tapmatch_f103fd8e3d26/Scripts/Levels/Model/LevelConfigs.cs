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

        private Dictionary<Chapter, List<LevelConfig>> levelConfigsByChapter;

        private Dictionary<string, LevelConfig> levelConfigsByPath;

        private List<LevelConfig> linearLevelConfigs;

        private Dictionary<string, int> levelNumbersByPath;


        internal event Action<string> OnChanged = delegate { };
        #endregion

        #region [Methods]

        internal int GetChapterNumber(string path)
        {
            return levelNumbersByPath[path];
        }

        internal LevelConfig GetLevelConfig(string path)
        {
            var levelConfig = levelConfigsByPath[path];

            return levelConfig;
        }

        internal string GetTrackingName(string path)
        {
            var chapterNumber = GetChapterNumber(path);
            var levelConfig = GetLevelConfig(path);

            Validation.Instance.LongLevel(chapterNumber, levelConfig.Position);
            return string.Format("{0}-{1}", chapterNumber, levelConfig.Position);
        }

        internal int GetLevelNumber(string path)
        {
            InitializeLinearLevelConfigs();

            return linearLevelConfigs.IndexOf(
                GetLevelConfig(path));
        }

        internal string GetLevelPath(int levelNumber)
        {
            InitializeLinearLevelConfigs();

            return linearLevelConfigs[levelNumber].Path;
        }

        private void Validate()
        {
            foreach (var levelConfig
                in levelConfigsByPath.Values)
            {
                var chapterNumber
                    = GetChapterNumber(levelConfig.Path);

                Validation.Instance.LongLevelWithoutPath(
                    chapterNumber
                    , levelConfig.Position
                    , $"The level config from the json is incorrect. The chapter {chapterNumber} and the position {levelConfig.Position} doesn't exist.");
                Validation.Instance.LongLevel(chapterNumber, levelConfig.Position);
            }
        }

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

            var chapterNumber = GetChapterNumber(path);
            var chapter = (Chapter) chapterNumber;

            var chapterLevelConfigs = levelConfigsByChapter[chapter];

            chapterLevelConfigs.Remove(levelConfig);

            if (chapterLevelConfigs.Count == 0)
                levelConfigsByChapter.Remove(chapter);
            else
                FixPositions(Chapter.One);

            levelConfigsByPath.Remove(path);
            linearLevelConfigs = null;
            levelNumbersByPath.Remove(path);
        }

        internal LevelConfig FindOrInitialize(int chapterNumber, int position)
        {
            var chapter = (Chapter) chapterNumber;
            var levelConfigs = GetLevelConfigsByChapter(chapter);

            var index = levelConfigs.FindIndex(x => x.Position == position);

            if (index != -1)
                return levelConfigs[index];

            var levelConfig = new LevelConfig
            {
                Chapter = chapter
              , Difficulty = Difficulty.Long
              , Position = position
            };

            levelConfigs.Add(
                levelConfig);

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

        internal IEnumerable<LevelConfig> FindAllByChapter(int chapterNumber)
        {
            var chapter = (Chapter) chapterNumber;

            if (levelConfigsByChapter.ContainsKey(chapter))
                return GetLevelConfigsByChapter(chapter);

            return new List<LevelConfig>();
        }

        internal IEnumerable<LevelConfig> GetAllSorted()
        {
            foreach (var chapterLevelConfigs in levelConfigsByChapter)
            {
                foreach (var levelConfig in chapterLevelConfigs.Value)
                    yield return levelConfig;
            }
        }

        internal void ReplaceAtPosition(
            int chapterNumber
          , int position
          , string path)
        {
            var chapter = (Chapter) chapterNumber;
            var levelConfigs = GetLevelConfigsByChapter(chapter);

            var levelConfig = levelConfigs.Find(x => x.Position == position);

            if (levelConfig != null)
            {
                foreach (var p in levelConfigsByPath.Keys)
                {
                    if (!levelConfigsByPath.TryGetValue(p,
                            out var currentLevelConfig) || currentLevelConfig
                        .Position !=
                        position)
                        continue;

                    levelConfigsByPath.Remove(p);
                    levelConfigsByPath[path] = currentLevelConfig;

                    linearLevelConfigs = null;

                    break;
                }
            }
            else
            {
                levelConfig = new LevelConfig
                {
                    Chapter = chapter
                  , Difficulty = Difficulty.Long
                  , Position = position
                    ,
                };

                levelConfigsByPath[path] = levelConfig;

                linearLevelConfigs = null;

                levelConfigs.Add(levelConfig);
                levelConfigs = Sorting.SortLevelConfigs(levelConfigs);
            }

            FixPositions(chapter);
            linearLevelConfigs = null;
        }

        internal void InsertAtPosition(int chapterNumber, int position, string path)
        {
            var chapter = (Chapter) chapterNumber;
            var levelConfigs = GetLevelConfigsByChapter(chapter);

            var index = levelConfigs.FindIndex(x => x.Position == position);

            if (index != -1)
            {
                var levelConfig = levelConfigs[index];

                levelConfig.Position += 1;
            }

            var newLevelConfig = new LevelConfig
            {
                Chapter = chapter
              , Difficulty = Difficulty.Long
              , Position = position
            };

            levelConfigsByPath[path] = newLevelConfig;
            linearLevelConfigs = null;
            levelConfigs.Add(newLevelConfig);

            FixPositions(chapter);
            levelConfigs = Sorting.SortLevelConfigs(levelConfigs);

            linearLevelConfigs = null;
        }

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

            if (index <= 0)
                position = 0;
            else
            {
                var previousSortedChapter = sortedChapters[index - 1];
                var previousSortedLevelConfigs
                    = Sorting.SortLevelConfigs(
                        levelConfigsByChapter[previousSortedChapter]);

                position
                    = previousSortedLevelConfigs[previousSortedLevelConfigs.Count - 1]
                        .Position;
            }

            var improvedLevelConfigsByPath = Sorting.SortLevelConfigsByPath(
                levelConfigsByPath
              , x => x.Value);

            foreach (var levelConfig in sortedLevelConfigs)
                levelConfig.Position = ++position;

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

        internal LevelsJson ToJson()
        {
            var levelsJson = new LevelsJson
            {
                LevelConfigsJson = levelConfigsByPath.Select(x => new LevelConfigJson
                {
                    Path = x.Key
                  , Chapter = (int)x.Value.Chapter
                  , Position = x.Value.Position
                }).ToList()
            };

            return levelsJson;
        }
        #endregion
    }
}
