/*
 * Serializable level index: LevelsJson holds an array of LevelsLevelJson entries, each giving a
 * chapter, a position and a path string.
 */
using System;

namespace CalveNor.TalviDex.TapMatch.Levels.Model.Jsons
{
    [Serializable]
    public class LevelsJson
    {
        public LevelsLevelJson[] levels;
    }

    [Serializable]
    public class LevelsLevelJson
    {
        public string chapter;
        public int position;
        public string path;
    }
}
