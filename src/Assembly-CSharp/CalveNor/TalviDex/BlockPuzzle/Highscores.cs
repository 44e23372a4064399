using CalveNor.Shared.Models;

namespace CalveNor.TalviDex.BlockPuzzle
{
    /// <summary>
    /// I record del Block Puzzle alla difficoltà scelta (quelli di GestoreNew), del giorno, della settimana, del mese e di sempre
    /// </summary>
    internal static class Highscores
    {
        private static TemporalHighscores Record => TemporalHighscores.FindOrInitialize(BloccoGioco.BLOCK_PUZZLE.ToString(), GestoreNew.GetDifficoltaBlockPuzzle());

        internal static TemporalHighscores daily => Record.Periodo(1);
        internal static TemporalHighscores weekly => Record.Periodo(7);
        internal static TemporalHighscores monthly => Record.Periodo(30);
        internal static TemporalHighscores allTime => Record.Periodo(0);
    }
}
