/*
 * Describes a time bonus config with its settings and two ways to pay, a resource price and an ads
 * price, and mirrors them into a dictionary under matching keys in Serialize and Deserealize.
 */
namespace CyreLor {
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Конфиг временного бонуса: его настройки (длительность, величина) и цены включения.
    /// </summary>
    [System.Serializable]
    public class ReferenceTimeBonus : Reference {
        [SerializeField] private Settings               settings = default;
        [SerializeField] private ReferencePriceResource price    = default;
        [SerializeField] private ReferencePriceAds      adsPrice = default;

        public Settings Settings => settings;
        public ReferencePriceResource Price => price;
        public ReferencePriceAds AdsPrice => adsPrice;

        public ReferenceTimeBonus(Dictionary<string, object> dictionary) : base(dictionary) { }
        public ReferenceTimeBonus() { }

        public override Dictionary<string, object> Serialize() {
            var dict = base.Serialize();
            // All three nested parts are serialized directly, so each must be set first.
            dict["settings"] = settings.Serialize();
            dict["price"] = price.Serialize();
            dict["adsPrice"] = adsPrice.Serialize();
            return dict;
        }

        public override void Deserealize(Dictionary<string, object> dictionary) {
            // Base fields load first; each nested part is then rebuilt from its own sub-dictionary
            // through its constructor.
            base.Deserealize(dictionary);
            settings = new Settings(dictionary.Extract<Dictionary<string, object>>("settings"));
            price = new ReferencePriceResource(dictionary.Extract<Dictionary<string, object>>("price"));
            adsPrice = new ReferencePriceAds(dictionary.Extract<Dictionary<string, object>>("adsPrice"));
        }
    }
}
