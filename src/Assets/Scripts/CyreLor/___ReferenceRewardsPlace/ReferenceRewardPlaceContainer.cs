/*
 * Wraps a collection of place rewards assigned in the inspector; its dictionary save and load only
 * go through the base, so the rewards exist only in the serialized field.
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

        /// <summary>
        /// Call GetByPlace on this collection to pick the reward for a place.
        /// </summary>
        public ReferenceRewardsPlace Rewards { get { return rewards; } }

        public override Dictionary<string, object> Serialize()
        {
            var dictionary = base.Serialize();
            return dictionary;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
        }

        public ReferenceRewardPlaceContainer(Dictionary<string, object> dictionary)
                : base(dictionary)
        {
        }
    }
}
