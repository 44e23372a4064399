using Random = System.Random;

namespace CalveNor.TalviDex.TapMatch.Levels.Model
{
    class TileSet
    {
        internal int totalIconsCount { get; }
        internal int[] mandatoryIconNumbers;
        internal int[] otherIconNumbers;
    }
}
