namespace CalveNor.TalviDex.Fireworks
{
    /// <summary>
    /// I tag del gioco dei fuochi d'artificio
    /// </summary>
    public static class FireworksInfo
    {
        /// <summary>
        /// Il contenitore dei draghi cinesi in volo
        /// </summary>
        public const string TAGObjectChinese = "ObjectChinese";
    }
}
