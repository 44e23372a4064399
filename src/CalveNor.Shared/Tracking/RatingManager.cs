using UnityEngine;

namespace CalveNor.Shared.Tracking
{
    /// <summary>
    /// Il voto che l'utente dà all'app: lo salva, lo traccia e con un voto alto apre lo store.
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

        internal void SendRate(int stars)
        {
            TrackingManager.Track(TitleKey, StarPrefix + stars);
        }

        internal void OpenURL(int stars)
        {
            CalveNor.TalviDex.StoreUtils.RateApp();
        }
    }
}
