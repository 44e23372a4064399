namespace CalveNor.Shared.Tracking.AdsLogger
{
    /// <summary>
    /// Registro per le reti pubblicitarie: tiene l'ultimo voto dato all'app.
    /// </summary>
    internal abstract class AbstractAdsLogger
    {
        internal static int lastRate;

        internal static void RegisterRate(int rate)
        {
            lastRate = rate;
        }
    }
}
