/*
 * Inspector-serialized list of place reward containers exposed as IReference items, with new
 * entries built from dictionaries as ReferenceRewardPlaceContainer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// ReferenceRewardsPlaceContainer
    /// </summary>
    [Serializable]
    public class ReferenceRewardsPlaceContainer : ReferenceCollection
    {
        [SerializeField]
        List<ReferenceRewardPlaceContainer> items;

        public override List<IReference> Items { get { return items.Convert<ReferenceRewardPlaceContainer>(); } }

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceRewardPlaceContainer(dictionary);
        }
    }
}
