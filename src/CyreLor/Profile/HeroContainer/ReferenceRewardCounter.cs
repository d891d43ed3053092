/*
 * Describes one reward counter entry: its rewards, the id of the data counter it drives, a timed
 * requirement, an ad price and an auto-cycle flag. Only the counter id and the rewards go through
 * Serialize and Deserealize; the other fields come from inspector serialization alone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    [Serializable]
    public class ReferenceRewardCounter : Reference
    {

        [SerializeField]
        private bool autoCycle = true;

        [SerializeField]
        private ReferenceRewardsUniversal rewards;

        [SerializeField]
        private string dataCounterId = string.Empty;

        [SerializeField]
        private RequirementTimeResource requirement;

        [SerializeField]
        private ReferencePriceAds adsPrice;

        public bool AutoCycle => autoCycle;

        public RequirementTimeResource Requirement => requirement;

        public ReferencePriceAds ADSPrice => adsPrice;

        public ReferenceRewardsUniversal Rewards => rewards;

        public string DataCounterId
        {
            get
            {
                return dataCounterId;
            }

            private set
            {
                dataCounterId = value;
            }
        }

        public ReferenceRewardCounter(Dictionary<string, object> dictionary) : base(dictionary)
        {

        }

        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> data = base.Serialize();
            // The counter id is stored under the key rewardId, which Deserealize reads back.
            data["rewardId"] = dataCounterId;
            data["rewards"] = rewards.Serialize();
            return data;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            dataCounterId = dictionary.Extract<string>("rewardId");
            // A fresh rewards object replaces any previous one before it is filled from the nested
            // dictionary.
            rewards = new ReferenceRewardsUniversal();
            rewards.Deserealize(dictionary.Extract<Dictionary<string, object>>("rewards"));
        }
    }
}
