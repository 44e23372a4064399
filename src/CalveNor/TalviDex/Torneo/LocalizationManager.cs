using System.Collections.Generic;

namespace CalveNor.TalviDex.Torneo
{
    /// <summary>
    /// I testi del torneo, per tabella e chiave (in inglese, come gli altri testi del torneo); una chiave che manca
    /// resta com'è.
    /// </summary>
    public static class LocalizationManager
    {
        private static readonly Dictionary<string, Dictionary<string, string>> tabelle = new Dictionary<string, Dictionary<string, string>>
        {
            ["TOURNAMENT"] = new Dictionary<string, string>
            {
                ["TROPHY_TITLE"] = "Tournament over!",
                ["TROPHY_WIN_RESULT_P1_DEFAULT"] = "You win the tournament!",
                ["TROPHY_WIN_RESULT_P2_DEFAULT"] = "The CPU wins the tournament!",
                ["TROPHY_WIN_RESULT_RED_DEFAULT"] = "Red wins the tournament!",
                ["TROPHY_WIN_RESULT_BLUE_DEFAULT"] = "Blue wins the tournament!",
            },
        };

        public static string GetLocalizedString(string tabella, string chiave)
        {
            // A missing table or key returns the key itself: for example, an unknown key "X" gives
            // "X".
            return tabelle.TryGetValue(tabella, out var testi) && testi.TryGetValue(chiave, out var testo) ? testo : chiave;
        }
    }
}
