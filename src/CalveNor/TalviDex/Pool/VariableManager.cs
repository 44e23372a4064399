namespace CalveNor.TalviDex.Pool
{
    /// <summary>
    /// Le durate, in secondi, della pressione con cui la CPU carica il tiro e di quella con cui lo rilascia
    /// (un rilascio oltre 0.3 s tira)
    /// </summary>
    public static class VariableManager
    {
        public static float potenzaPress = .1f;
        /// <summary>
        /// At 0.5 s this is above the 0.3 s release that shoots.
        /// </summary>
        public static float forzaPress = .5f;
    }
}
