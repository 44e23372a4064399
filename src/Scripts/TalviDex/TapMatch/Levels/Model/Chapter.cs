/*
 * Looks up chapters from the level assets by number through a static cache, and works out each
 * chapter's level count, first level and star total by scanning the asset level list on every
 * read. A lookup that misses loads the whole chapter list into the cache. If the number is still
 * not found, it falls back to a chapter chosen by position.
 */
using System.Collections.Generic;
using System.Linq;

namespace CalveNor.TalviDex.TapMatch.Levels.Model
{
    internal class Chapter
    {
        internal int number { get; private set; }
        internal static readonly int CHAPTERS_COUNT;
        
        // this dictionary is necessary in FindByNumber to avoid heavy allocations
        private static Dictionary<int, Chapter> chaptersByNumber;
        private static int _totalLevelsCount;

        /// <summary>
        /// This is recomputed on every read by scanning all levels. For example, a chapter that
        /// owns 12 levels gives 12.
        /// </summary>
        internal int levelsCount => Assets.Levels.levels.Count(level => level.chapterNumber == number);
        /// <summary>
        /// The result is the number of the first level, in asset order, that belongs to this
        /// chapter. LINQ First throws if no level has this chapter number.
        /// </summary>
        internal int firstLevelNumber => Assets.Levels.levels.First(level => level.chapterNumber == number).number;
        
        /// <summary>
        /// The star count per level times the chapter's level count. For example, 3 stars per level
        /// and 12 levels give 36.
        /// </summary>
        internal int totalStarsAmount => Level.LEVEL_PASSING_STAR_NUMBER * levelsCount;
        internal static int totalLevelsCount => _totalLevelsCount;

        static Chapter()
        {
            chaptersByNumber = new Dictionary<int, Chapter>();
        }

        internal static Chapter FindByNumber(int number)
        {
            int chapterNumberForIndex;
            // On a miss, every listed chapter is put into the cache before the lookup is tried
            // again, so later lookups of any listed chapter hit directly.
            if (!chaptersByNumber.TryGetValue(number, out var resultChapter))
            {
                foreach (var chapter in Assets.Levels.chapters)
                {
                    chaptersByNumber[chapter.number] = chapter;
                }
                if (!chaptersByNumber.TryGetValue(number, out resultChapter))
                {
                    // The number is treated as a 1-based position and clamped to the last chapter.
                    // For example, with 5 chapters, number 9 gives index 4.
                    chapterNumberForIndex = number - 1;
                    var chaptersCount = Assets.Levels.chapters.Count;
                    if (chapterNumberForIndex >= chaptersCount)
                    {
                        chapterNumberForIndex = chaptersCount - 1;
                    }
                    
                    resultChapter = Assets.Levels.chapters[chapterNumberForIndex];
                    // The chapter is cached under both its real number and the requested number,
                    // so this fallback runs only once per requested number.
                    chaptersByNumber[resultChapter.number] = resultChapter;
                    chaptersByNumber[number] = resultChapter;
                }
            }
            
            return resultChapter;
        }
        
    }
}
