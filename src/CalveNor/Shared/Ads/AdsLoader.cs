/*
 * Holds load-scheduling state for one ad type and tracking network: the next load time, a load
 * interval with static minimum and maximum fields, a pending show time, counts of started and
 * ended events, and per-placement load start times. Callers report load success, load failure,
 * show, opening, impression and show failure through the internal Notify methods, passing the
 * placement and, except for show failure, a UTC timestamp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.Shared.Ads{

internal class AdsLoader {
		private static readonly float MIN_LOAD_INTERVAL;
		private static readonly float MAX_LOAD_INTERVAL;
		private DateTime loadNextAt;
		private float loadInterval;
		private string trackingNetwork;
		private string adType;
		private IAdsLoaderWorker worker;
		private DateTime? showAt;
		private bool pollLoadActive;
		private int startedCounts;
		private int endedCounts;
		private Dictionary<string, float> loadingStartedAtByPlacement;

		internal bool loading { get; }

		private void SchedulePollLoad(float delay) {}

		private void PollLoad() {}

		internal void NotifyAdLoaded(string placement, DateTime utcNow) {}

		internal void NotifyAdFailedToLoad(string placement, DateTime utcNow, string error) {}

		internal void NotifyAdShow(string placement, DateTime utcNow) {}

		internal void NotifyAdOpening(string placement, DateTime utcNow) {}

		internal void NotifyAdImpression(string placement, DateTime utcNow) {}

		internal void NotifyAdShowFailed(string placement, string error) {}

			static AdsLoader() {}
}

}
