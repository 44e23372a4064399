/*
 * Serializable shape of one level: an icon count, its layers, an initial stack size and an
 * updatedAt string.
 */
using System;

namespace CalveNor.TalviDex.TapMatch.Levels.Model.Jsons
{
    [Serializable]
    public class LevelJson
    {
        public int iconsCount;
        public LayerJson[] layers;
        public int initializeStackSize;
        public string updatedAt;
    }
}
