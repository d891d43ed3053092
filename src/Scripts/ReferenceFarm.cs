/*
 * Holds farm-wide configuration that other code reads. It covers idle and ad timings, time
 * requirements for the market, the daily double, the rating prompt, the ad chain and three quests.
 * It also holds ad prices, chance steps, seed amounts and the background size. Items converts the
 * items list, and CreateItem builds ReferenceBonusFarm entries from dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    [System.Serializable]
    public class ReferenceFarm : ReferenceCollection
    {
        /// <summary>
        /// 3600 seconds is one hour.
        /// </summary>
        [SerializeField] private long idleResultWindowDeltaTime = 3600; // seconds

        [SerializeField] private RequirementTimeResource timeMarketOpens = null;
        [SerializeField] private RequirementTimeResource timeDailyDouble = null;
        [SerializeField] private RequirementTimeResource timeRateUs = null;
        [SerializeField] private RequirementTimeResource timeChainAds = null;
        [SerializeField] private RequirementTimeResource timeQuest1 = null;
        [SerializeField] private RequirementTimeResource timeQuest2 = null;
        [SerializeField] private RequirementTimeResource timeQuest3 = null;

        [SerializeField] private ReferencePriceAds marketPrice = null;
        [SerializeField] private ReferencePriceAds dailyDoublePrice = null;
        [SerializeField] private ReferencePriceAds siloDoublePrice = null;

        /// <summary>
        /// 3 * 60 * 60 = 10800 seconds, which is three hours.
        /// </summary>
        [SerializeField] private long chainAdsAddition = 3 * 60 * 60; // seconds
        /// <summary>
        /// Unlike the fields around it, this value is in hours, not seconds.
        /// </summary>
        [SerializeField] private long marketOpensAt = 6; // hours

        /// <summary>
        /// The f suffixes make these float literals widened to double, so the defaults are the
        /// nearest float values, not exact decimals.
        /// </summary>
        [SerializeField] private double expChanceDelta = 0.1f;
        [SerializeField] private double boxChanceDelta = 0.001f;

        /// <summary>
        /// By default the start sum is ten times both the first amount and the step.
        /// </summary>
        [SerializeField] private double seedsStartSum = 1000000000;
        [SerializeField] private double seedsDelta = 100000000;
        [SerializeField] private double seedsFirst = 100000000;

        [SerializeField] private Vector2 backgroundSize = Vector2.zero;

        /// <summary>
        /// This field is private and has no SerializeField, so Unity's serializer skips it; Items
        /// converts whatever has been assigned.
        /// </summary>
        private List<ReferenceBonusFarm> items;
        public override List<IReference> Items => items.Convert();
        public override IReference CreateItem(Dictionary<string, object> dictionary) => new ReferenceBonusFarm(dictionary);
        public long IdleResultWindowDeltaTime { get { return idleResultWindowDeltaTime; } }

        public RequirementTimeResource TimeMarketOpens { get { return timeMarketOpens; } }
        public RequirementTimeResource TimeDailyDouble { get { return timeDailyDouble; } }
        public RequirementTimeResource TimeRateUs { get { return timeRateUs; } }

        public RequirementTimeResource TimeChainAds { get { return timeChainAds; } }
        public RequirementTimeResource TimeQuest1 { get { return timeQuest1; } }
        public RequirementTimeResource TimeQuest2 { get { return timeQuest2; } }
        public RequirementTimeResource TimeQuest3 { get { return timeQuest3; } }

        public ReferencePriceAds MarketPrice { get { return marketPrice; } }
        public ReferencePriceAds DailyDoublePrice { get { return dailyDoublePrice; } }
        public ReferencePriceAds SiloDoublePrice { get { return siloDoublePrice; } }

        public long ChainAdsAddition { get { return chainAdsAddition; } }
        public long MarketOpensAt { get { return marketOpensAt; } }

        public double ExpChanceDelta { get { return expChanceDelta; } }
        public double BoxChanceDelta { get { return boxChanceDelta; } }

        public double SeedsStartSum { get { return seedsStartSum; } }
        public double SeedsDelta { get { return seedsDelta; } }
        public double SeedsFirst { get { return seedsFirst; } }

        public Vector2 BackgroundSize { get { return backgroundSize; } }
    }
}
