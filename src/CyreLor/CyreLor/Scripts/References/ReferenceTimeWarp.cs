/*
 * Describes a time warp config, made of a description string, a resource price and an
 * earning-based reward, which is written to and read back from a dictionary using the same keys.
 */
namespace CyreLor {
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Конфиг скачка во времени: за цену сразу выдаётся доход за несколько часов.
    /// </summary>
    [System.Serializable]
    public class ReferenceTimeWarp : Reference {
        /// <summary>
        /// Empty for a new instance, but null after Deserealize when the key is absent, since
        /// Extract returns default.
        /// </summary>
        [SerializeField] private string                 description = "";
        [SerializeField] private ReferencePriceResource price       = default;
        [SerializeField] private ReferenceRewardEarning reward      = default;

        public string Description => description;
        public ReferencePriceResource Price => price;
        public ReferenceRewardEarning Reward => reward;

        public ReferenceTimeWarp(Dictionary<string, object> dictionary) : base(dictionary) { }
        public ReferenceTimeWarp() { }

        public override Dictionary<string, object> Serialize() {
            var dict = base.Serialize();
            dict["description"] = description;
            // Price and reward serialize themselves, so both must be set before this call.
            dict["price"] = price.Serialize();
            dict["reward"] = reward.Serialize();
            return dict;
        }

        public override void Deserealize(Dictionary<string, object> dictionary) {
            base.Deserealize(dictionary);
            description = dictionary.Extract<string>("description");
            price = new ReferencePriceResource(dictionary.Extract<Dictionary<string, object>>("price"));
            reward = new ReferenceRewardEarning(dictionary.Extract<Dictionary<string, object>>("reward"));
        }
    }
}
