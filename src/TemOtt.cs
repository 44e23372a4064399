/// <summary>
/// Funzioni dell'SDK dello studio: gli "ad break", pause pubblicitarie con un codice, disponibili quando
/// AdManager ha caricato la pubblicità di quel codice.
/// </summary>
public static class TemOtt
{
    public static class Features
    {
        public static class AdBreaks
        {
            public struct AdBreakCode
            {
                public string Code;

                public AdBreakCode(string code)
                {
                    Code = code;
                }
            }

            public static class AdBreakCodes
            {
                /// <summary>
                /// Declared nullable, but here it always holds AdManager.INTERSTITIAL_AD_BREAK.
                /// </summary>
                public static readonly AdBreakCode? Interstitial = new AdBreakCode(AdManager.INTERSTITIAL_AD_BREAK);
            }

            public static bool HasAdBreak(string code)
            {
                // True only once AdManager reports the ad for this code as loaded.
                return AdManager.IsLoaded(code);
            }
        }
    }
}
