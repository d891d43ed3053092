/*
 * Config of a random bonus. It holds the bonus type, the window title and info text, how many
 * seconds it is shown, a resource price, an ads price and an earning reward. Activate pays that
 * reward into the profile service. Serialize and Deserealize cover every field, storing the enum
 * as a long and the show time as a double.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг случайного (летающего) бонуса: что он даёт, цены за рекламу и в кристаллах,
    /// подписи окна и сколько секунд он виден.
    /// </summary>
    [Serializable]
    public class ReferenceRandomBonus : Reference
    {
        [SerializeField] private RandomBonusType bonusType;
        [SerializeField] private string title = "";
        [SerializeField] private string info = "";
        [SerializeField] private float showTime;
        [SerializeField] private ReferencePriceResource price;
        [SerializeField] private ReferencePriceAds adsPrice;
        /// <summary>
        /// Has no public getter; only Activate and serialization use it.
        /// </summary>
        [SerializeField] private ReferenceRewardEarning reward;

        public RandomBonusType BonusType => bonusType;
        public string Title => title;
        public string Info => info;
        public float ShowTime => showTime;
        public ReferencePriceResource Price => price;
        public ReferencePriceAds AdsPrice => adsPrice;

        public ReferenceRandomBonus() { }
        public ReferenceRandomBonus(Dictionary<string, object> dictionary) : base(dictionary) { }

        /// <summary>
        /// Выдать награду бонуса игроку.
        /// </summary>
        public void Activate()
        {
            // Pays into the IProfileCommon instance registered under StaticType.ProfileCommon, so
            // that service has to exist when this runs.
            reward.Pay(ExtensionsBase.Instance<IProfileCommon>(StaticType.ProfileCommon));
        }

        public override Dictionary<string, object> Serialize()
        {
            var result = base.Serialize();
            // The enum is written as a long, and Deserealize casts it back.
            result["bonusType"] = (long)bonusType;
            result["title"] = title;
            result["info"] = info;
            // The float is widened to double here and narrowed back to float in Deserealize.
            result["showTime"] = (double)showTime;
            result["price"] = price.Serialize();
            result["adsPrice"] = adsPrice.Serialize();
            result["reward"] = reward.Serialize();
            return result;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            bonusType = (RandomBonusType)dictionary.Extract<long>("bonusType");
            title = dictionary.Extract<string>("title");
            info = dictionary.Extract<string>("info");
            showTime = (float)dictionary.Extract<double>("showTime");
            // Each nested price and the reward are rebuilt from their own sub-dictionaries, so all
            // three keys must be present.
            price = new ReferencePriceResource(dictionary.Extract<Dictionary<string, object>>("price"));
            adsPrice = new ReferencePriceAds(dictionary.Extract<Dictionary<string, object>>("adsPrice"));
            reward = new ReferenceRewardEarning(dictionary.Extract<Dictionary<string, object>>("reward"));
        }
    }
}
