/*
 * Describes a reward tied to a place range, Place to MaxPlace, and grants it to a payer either
 * directly or after an ad payment. With ads, the priceAds completion first runs the caller's
 * callback and then OnPayComplete, which calls the inherited Pay once per count when the result is
 * true. Serialize and Deserealize add place, maxPlace and the nested priceAds dictionary to the
 * base fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// ReferenceRewardPlace
    /// </summary>
    [Serializable]
    public class ReferenceRewardPlace : ReferenceRewardUniversal
    {
        [SerializeField]
        long place;
        [SerializeField]
        long maxPlace;
        [SerializeField]
        ReferencePriceAds priceAds;

        /// <summary>
        /// Without ads, the reward is granted at once, false is returned and callback is never
        /// invoked; with ads, the value from priceAds.Pay is returned and the grant waits for its
        /// completion.
        /// </summary>
        public bool Get(IPayer payer, bool ads = false, Action<bool> callback = null)
        {
            if (ads)
            {
                return priceAds.Pay(payer, (result) =>
                {
                    if (callback != null)
                    {
                        callback(result);
                    }
                    OnPayComplete(payer, result, 1);
                }, 1);
            }
            OnPayComplete(payer, true, 1);
            return false;
        }

        void OnPayComplete(IPayer payer, bool result, int count)
        {
            if (result)
            {
                for (int i = 0; i < count; i++)
                {
                    Pay(payer, null, 1);
                }
            }
        }

        public long Place { get { return place; } }
        public long MaxPlace { get { return maxPlace; } }

        public override Dictionary<string, object> Serialize()
        {
            var dictionary = base.Serialize();
            dictionary["place"] = place;
            dictionary["priceAds"] = priceAds.Serialize();
            dictionary["maxPlace"] = maxPlace;
            return dictionary;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            place = dictionary.Extract<long>("place");
            priceAds = new ReferencePriceAds(dictionary.Extract<Dictionary<string, object>>("priceAds"));
            maxPlace = dictionary.Extract<long>("maxPlace");
        }

        public ReferenceRewardPlace(Dictionary<string, object> dictionary)
                : base(dictionary)
        {
        }
    }
}
