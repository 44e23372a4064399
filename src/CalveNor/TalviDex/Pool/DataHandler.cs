namespace CalveNor.TalviDex.Pool
{
    /// <summary>
    /// Le statistiche dei tiri: quelli fatti e quelli in cui la bianca ha colpito una palla
    /// </summary>
    public static class DataHandler
    {
        /// <summary>
        /// Static, so the counts are shared by every scene and nothing in this class ever resets
        /// them.
        /// </summary>
        public static int TotalShots;
        public static int RedShotsMade;
    }
}
