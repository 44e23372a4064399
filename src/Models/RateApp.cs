using System;
using UnityEngine;
using CalveNor.Shared.Extensions;
using CalveNor.Shared.Models;

namespace CalveNor.TalviDex.Models
{
    internal class RateApp : RateAppBase
    {
        private static readonly string VALUTA_APP_HAS_ANSWERED_PLAYERPREF;
        private static readonly string VALUTA_APP_STARTED_COUNT_PLAYERPREF;

        private static RateApp _instance;
        internal static RateApp instance => _instance ?? (_instance = new RateApp());
        internal override int maxRateCount => Int32.MaxValue;

        private bool askedInThisAppSession;

        private protected override bool ShouldAskNow()
        {
            return false;
        }

        public RateApp()
        {
        }

        internal override void Load()
        {

        }
    }
}
