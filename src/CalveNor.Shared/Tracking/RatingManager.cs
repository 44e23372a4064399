using UnityEngine;
using UnityEngine.Networking;

namespace CalveNor.Shared.Tracking
{
    /// <summary>
    /// Il voto che l'utente dà all'app: lo salva, lo manda al server dei voti e con un voto alto apre lo store.
    /// </summary>
    internal class RatingManager
    {
        internal const string TitleKey = "rate_app";
        internal const string StarPrefix = "star_";
        private const string RATE_PREF = "rating";

        internal static RatingManager instance { get; } = new RatingManager();

        internal void SaveToDatabase(int stars)
        {
            PlayerPrefs.SetInt(RATE_PREF, stars);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Manda il voto al server dei voti (il suo indirizzo è un'impostazione di AppSetting.json): senza rete, o
        /// senza il server, la richiesta riporta l'errore e il voto resta salvato qui
        /// </summary>
        internal void SendRate(int stars)
        {
            var richiesta = UnityWebRequest.Post(AppSetting.Local.Rating.Server.value,
                "app=" + Application.identifier + "&version=" + Application.version + "&stars=" + stars, "application/x-www-form-urlencoded");
            richiesta.SendWebRequest().completed += _ => Debug.Log(richiesta.result == UnityWebRequest.Result.Success
                ? "[RATE] voto " + stars + " inviato"
                : "[RATE] voto " + stars + " non inviato: " + richiesta.error);
        }

        internal void OpenURL(int stars)
        {
            CalveNor.TalviDex.StoreUtils.RateApp();
        }
    }
}
