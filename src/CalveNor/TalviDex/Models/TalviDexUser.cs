/*
 * User subclass for this game whose Load override only delegates to the base loading.
 */
using CalveNor.Shared.Models;

namespace CalveNor.TalviDex.Models
{
    internal class TalviDexUser : User
    {
        private static readonly string TARGETED_ADS_PLAYERPREF = "TargetedAds";
        private static readonly string NO_ADS_LAST_OPENED_AT_PLAYERPREF = "NoAdsLastOpenedAt";

        internal override void Load()
        {
            base.Load();
        }
    }
}
