namespace CalveNor.TalviDex.Models
{
    internal enum GameType
    {
        Standard,
        Guess
    }

    /// <summary>
    /// Il tipo del gioco in corso.
    /// </summary>
    internal static class Current
    {
        /// <summary>
        /// Standard until set, being the first member of the enum.
        /// </summary>
        internal static GameType type;
    }
}
