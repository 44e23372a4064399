using System.Collections.Generic;
using CalveNor.TalviDex.TapMatch.Levels.View;
using UnityEngine;
using Random = System.Random;

namespace CalveNor.TalviDex.TapMatch.Levels.Model
{
    class TileSet : MonoBehaviour
    {
        internal int totalIconsCount { get; }
        internal int[] mandatoryIconNumbers;
        internal int[] otherIconNumbers;
        // 0: the icons are the standard tile views' prefabs, one per icon number
        [SerializeField] internal int iconMaxCount;
        [SerializeField] internal List<StandardTileView> standardTileViewPrefabs;
        // the chapter whose first level this set begins (the levels' map: LevelsRepositoryLogic)
        [SerializeField] internal int firstChapterLevel = 1;
        /// <summary>
        /// Recomputed on every read from firstChapterLevel, with 1 as GetLevelPosition's second
        /// argument, so editing the serialized field changes it.
        /// </summary>
        internal string firstChapterLevelPosition => Tile.GetLevelPosition(firstChapterLevel, 1);
    }
}
