/*
 * Wraps one ReferenceRewardsPlace collection next to the base reference fields, nesting the
 * collection's dictionary under "rewards" when serializing and rebuilding a fresh collection from
 * that nested dictionary when deserializing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// ReferenceRewardPlaceContainer
    /// </summary>
    [Serializable]
    public class ReferenceRewardPlaceContainer : ReferenceBase
    {
        [SerializeField]
        ReferenceRewardsPlace rewards;

        public ReferenceRewardsPlace Rewards { get { return rewards; } }

        public override Dictionary<string, object> Serialize()
        {
            var dictionary = base.Serialize();
            dictionary["rewards"] = rewards.Serialize();
            return dictionary;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            rewards = new ReferenceRewardsPlace();
            rewards.Deserealize(dictionary.Extract<Dictionary<string, object>>("rewards"));
        }

        public ReferenceRewardPlaceContainer(Dictionary<string, object> dictionary)
                : base(dictionary)
        {
        }
    }
}
