using CalveNor.TalviDex.TapMatch.Levels.Model;

namespace CalveNor.TalviDex.TapMatch.Game.Model
{
    /// <summary>
    /// The tile with an icon, written "S" in a level file's rows
    /// </summary>
    internal class Symbol : Tile
    {
        internal const string TYPE = nameof(Symbol);
        internal const string SHORT_TYPE = "S";

        internal override string Type => TYPE;
    }
}
