/*
 * Holds the place-range rewards and finds the one for a given place: first an exact match on a
 * reward's starting Place through a lazily built dictionary, then a list scan for a range that
 * contains it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// ReferenceRewardsPlace
    /// </summary>
    [Serializable]
    public class ReferenceRewardsPlace : ReferenceCollection
    {
        [SerializeField]
        List<ReferenceRewardPlace> items;

        Dictionary<long, ReferenceRewardPlace> itemsByPlace;

        public ReferenceRewardPlace GetByPlace(long place)
        {
            ReferenceRewardPlace result = null;
            if (ItemsByPlace.TryGetValue(place, out result))
            {
                return result;
            }
            // Bounds are inclusive and the first match wins; for Place 4 and MaxPlace 10, place 7
            // misses the dictionary but matches here, and null is returned if nothing matches.
            foreach (var item in items)
            {
                if (item.Place <= place && item.MaxPlace >= place)
                {
                    result = item;
                    break;
                }
            }
            return result;
        }

        public Dictionary<long, ReferenceRewardPlace> ItemsByPlace
        {
            get
            {
                if (itemsByPlace == null)
                {
                    itemsByPlace = new Dictionary<long, ReferenceRewardPlace>();

                    foreach (var item in items)
                    {
                        // Built once on first access; when two items share a Place, the later one
                        // overwrites the earlier.
                        itemsByPlace[item.Place] = item;
                    }
                }
                return itemsByPlace;
            }
        }

        public override List<IReference> Items { get { return items.Convert<ReferenceRewardPlace>(); } }

        public override void Save(List<IReference> list) { items = list.Convert<ReferenceRewardPlace>(); }

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceRewardPlace(dictionary);
        }
    }
}
