/*
 * Describes a loot box config: a resource price, an ads price with a cap on ad openings, a timer
 * requirement and weighted rewards, all written to and read from a dictionary. Serialize and
 * Deserealize use matching keys; nested parts serialize themselves, while maxADS is stored as a
 * raw number.
 */
namespace CyreLor {
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Конфиг сундука (рулетки): цены открытия, лимит открытий за рекламу, её таймер и взвешенные награды.
    /// </summary>
    [System.Serializable]
    public class ReferenceLootBox : Reference {
        [SerializeField] private ReferencePriceResource  price       = default;
        [SerializeField] private ReferencePriceAds       adsPrice    = default;
        /// <summary>
        /// Limit on openings paid for by ads, read back through Extract&lt;long&gt;.
        /// </summary>
        [SerializeField] private long                    maxADS      = default;
        [SerializeField] private RequirementTimeResource requirement = default;
        [SerializeField] private ReferenceRewardsWeight  rewards     = default;

        public ReferencePriceResource Price => price;
        public ReferencePriceAds AdsPrice => adsPrice;
        public long MaxADS => maxADS;
        /// <summary> Таймер, за который копится одно открытие за рекламу. </summary>
        public RequirementTimeResource Requirement => requirement;
        public ReferenceRewardsWeight Rewards => rewards;

        public ReferenceLootBox(Dictionary<string, object> dictionary) : base(dictionary) { }
        public ReferenceLootBox() { }

        public override Dictionary<string, object> Serialize() {
            var dict = base.Serialize();
            // Each nested part is serialized directly, so all four must be set before Serialize is
            // called.
            dict["price"] = price.Serialize();
            dict["adsPrice"] = adsPrice.Serialize();
            dict["maxADS"] = maxADS;
            dict["requirement"] = requirement.Serialize();
            dict["rewards"] = rewards.Serialize();
            return dict;
        }

        public override void Deserealize(Dictionary<string, object> dictionary) {
            base.Deserealize(dictionary);
            price = new ReferencePriceResource(dictionary.Extract<Dictionary<string, object>>("price"));
            adsPrice = new ReferencePriceAds(dictionary.Extract<Dictionary<string, object>>("adsPrice"));
            // If the stored number arrives as another numeric type, Extract converts it; for
            // example, a double 3.0 becomes 3.
            maxADS = dictionary.Extract<long>("maxADS");
            requirement = new RequirementTimeResource(dictionary.Extract<Dictionary<string, object>>("requirement"));
            // Rewards is built empty and then filled by Deserealize, unlike the other parts, which
            // take their dictionaries in their constructors.
            rewards = new ReferenceRewardsWeight();
            rewards.Deserealize(dictionary.Extract<Dictionary<string, object>>("rewards"));
        }
    }
}
