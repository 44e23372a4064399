using System.Collections.Generic;
using CalveNor.Shared.Trackings;

namespace CalveNor.TalviDex.Trackings
{
    internal class TalviDexLogstashTracking : SharedLogstashTracking
    {
        public override void Initialize()
        {
        }

        private void OnLevelBegin(string levelName, string playType, string difficulty, int levelNumber, float menuTime)
        {
        }

        private void OnLevelQuit(string levelName, string playType, string difficulty, int levelNumber, float playTime)
        {
        }

        private void OnLevelFinished(string levelName, string playType, string difficulty, int levelNumber, float playTime)
        {
        }

        private void OnStartConsent(bool targetedAds)
        {
        }

        private void OnStartSession(int sessionCount)
        {
        }
        
        private protected override void PopulateFields(Dictionary<string, object> fields)
        {
        }
    }
}
