namespace CalveNor.TalviDex.Archery
{
    public partial class BersaglioArchery
    {
        /// <summary>
        /// Colpito compares this with whether the shooter is Rosso; on a mismatch the hit scores
        /// nothing.
        /// </summary>
        public bool latoDestro; // il bersaglio del lato destro è quello del Rosso
    }
}
