namespace CalveNor.TalviDex.BlockPuzzle
{
    /// <summary>
    /// Il punteggio come lo mostrano le scritte del Block Puzzle
    /// </summary>
    internal static class GameCore
    {
        internal static string CalculateScoreFormat(int score) => score.ToString();
    }
}
