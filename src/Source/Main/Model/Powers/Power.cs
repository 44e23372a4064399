/*
 * Defines a fixed registry of power types, one shared instance each, created and loaded on the
 * first Find call. Each instance keeps two counters, how many were used and how many were added,
 * stored in PlayerPrefs under a prefix plus its short type name, and the available amount is
 * derived from them. Purchase, VideoWatched, Use, Increase and ResetToZero change only the
 * in-memory counters; Save writes both keys, calls the base save, then raises the instance event
 * followed by the static event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CalveNor.TalviDex.TapMatch.Levels.Model;

namespace CalveNor.TalviDex.TapMatch.Shared.Model.Powers
{
    abstract internal class Power : CalveNor.Shared.Models.ModelBase
    {
        static private readonly int INITIAL_AMOUNT = 20;
        /// <summary>
        /// Keys are built as prefix plus shortType; for example, "pu_icp_" with "Hammer" gives
        /// "pu_icp_Hammer".
        /// </summary>
        internal static readonly string INCREASED_COUNT_PREF = "pu_icp_";
        internal static readonly string USED_COUNT_PREF = "pu_ucp_";
        internal readonly int coinsPrice;
        internal readonly int purchaseAmount;
        internal readonly int videoAmount;
        internal int increasedCount;
        internal int usedCount;
        internal event Action<Power> OnSaved;
        internal static event Action<Power> OnSavedAny;

        /// <summary>
        /// Worked example: the default of 20, plus 5 added, minus 3 used, gives 22.
        /// </summary>
        internal int amount { get { return defaultAmount + increasedCount - usedCount; } }
        /// <summary>
        /// Every "Power" substring is removed from the class name; for example, HammerPower becomes
        /// Hammer.
        /// </summary>
        internal string shortType { get { return GetType().Name.Replace(nameof(Power), string.Empty); } }
        internal int unlockLevelNumber { get { return int.MaxValue; } }
        internal bool locked { get { return GameModel.LevelNumber < unlockLevelNumber; } }
        /// <summary>
        /// Uses the same key that Save writes for usedCount, so the base class's storage name
        /// matches the used-count entry.
        /// </summary>
        private protected override string storageName { get { return USED_COUNT_PREF + shortType; } }

        private protected virtual int defaultAmount { get { return INITIAL_AMOUNT; } }

        /// <summary>
        /// Both maps point to the same instances; Dictionary.Add throws on a duplicate key, so each
        /// registered type and each short name must be unique.
        /// </summary>
        private static Dictionary<Type, Power> powersByType;
        private static Dictionary<string, Power> powersByShortType;

        internal static Power FindByType(Type type)
        {
            InitializeStatics();
            return powersByType.TryGetValue(type, out Power value) ? value : null;
        }

        internal static Power FindByShortType(string shortType)
        {
            InitializeStatics();
            return powersByShortType.TryGetValue(shortType, out Power value) ? value : null;
        }

        public static IEnumerable<Power> FindAll()
        {
            InitializeStatics();
            // Returns a new list, so callers cannot change the registry through it.
            return new List<Power>(powersByType.Values);
        }

        internal override void Load()
        {
            // Missing keys read as 0, so a new player starts at defaultAmount.
            usedCount = LoadInt(USED_COUNT_PREF);
            increasedCount = LoadInt(INCREASED_COUNT_PREF);
        }

        internal override void Save()
        {
            PlayerPrefs.SetInt(storageName, usedCount);
            PlayerPrefs.SetInt(INCREASED_COUNT_PREF + shortType, increasedCount);
            base.Save();
            OnSaved?.Invoke(this);
            OnSavedAny?.Invoke(this);
        }

        private protected int LoadInt(string prefix)
        {
            return PlayerPrefs.GetInt(prefix + shortType, 0);
        }

        internal bool Purchase()
        {
            // When SpendCoins returns false, nothing changes and no analytics event is sent.
            if (EconomyService.SpendCoins(coinsPrice))
            {
                Increase(purchaseAmount);
                AnalyticsService.Instance.TrackSpend("Power", AnalyticsService.ItemType.Boost, GetType().Name, coinsPrice, "Coins");
                return true;
            }

            return false;
        }

        internal void VideoWatched()
        {
            Increase(videoAmount);
        }

        internal void Use(bool free)
        {
            // usedCount goes up whether or not the use is free; free only selects the analytics
            // record.
            usedCount++;

            if (free)
            {
                AnalyticsService.Instance.TrackSpend("Power", AnalyticsService.ItemType.Boost, GetType().Name, 0, "Free");
            }
        }

        internal void Increase(int amount)
        {
            increasedCount += amount;
        }

        internal void ResetToZero()
        {
            // Only usedCount is cleared, so amount goes back to defaultAmount plus increasedCount.
            usedCount = 0;
        }

        private static void AddPower(Power power)
        {
            power.Load();
            powersByType.Add(power.GetType(), power);
            powersByShortType.Add(power.shortType, power);
        }

        private static void InitializeStatics()
        {
            // The null check makes setup run once: the first Find call builds both maps and loads
            // each of the eight powers.
            if (powersByType == null)
            {
                powersByType = new Dictionary<Type, Power>();
                powersByShortType = new Dictionary<string, Power>();

                AddPower(new HandPower());
                AddPower(new HammerPower());
                AddPower(new ClearPower());
                AddPower(new MultiClearPower());
                AddPower(new AutoPower());
                AddPower(new BackPower());
                AddPower(new CompletePower());
                AddPower(new ReshufflePower());
            }
        }
    }
}
