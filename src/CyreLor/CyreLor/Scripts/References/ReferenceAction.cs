/*
 * Stores an exchange config as two nested parts, a resource price and a universal reward, and
 * turns it into a plain dictionary and back. Each part serializes itself under its own key, next
 * to the base Reference fields.
 */
namespace CyreLor {
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Конфиг действия-обмена: заплатить цену, получить награду (Amount награды - сколько раз она выдаётся).
    /// </summary>
    [System.Serializable]
    public class ReferenceAction : Reference {
        [SerializeField] private ReferencePriceResource   price  = default;
        [SerializeField] private ReferenceRewardUniversal reward = default;

        public ReferencePriceResource Price => price;
        public ReferenceRewardUniversal Reward => reward;

        public ReferenceAction(Dictionary<string, object> dictionary) : base(dictionary) { }
        public ReferenceAction() { }

        public override Dictionary<string, object> Serialize() {
            var dict = base.Serialize();
            // Both nested parts are serialized directly, so each must be set before Serialize is
            // called.
            dict["price"] = price.Serialize();
            dict["reward"] = reward.Serialize();
            return dict;
        }

        public override void Deserealize(Dictionary<string, object> dictionary) {
            // Base fields are read first; the keys below mirror the ones Serialize writes, so a
            // round trip restores both parts.
            base.Deserealize(dictionary);
            price = new ReferencePriceResource(dictionary.Extract<Dictionary<string, object>>("price"));
            reward = new ReferenceRewardUniversal(dictionary.Extract<Dictionary<string, object>>("reward"));
        }
    }
}
