/*
 * Tracks which hero unit in the collection is flagged current, finds units by the gallery id of
 * their reference, and draws random units. Current is read by scanning Items for the flag and
 * written by resetting the flag on every item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace CyreLor
{
    public class DataUnitsHero : DataCollection
    {
        public DataUnitHero Current
        {
            get
            {
                DataUnitHero current = null;
                // The first flagged unit in Items wins; null when no unit is flagged.
                foreach (DataUnitHero car in Items)
                {
                    if (car.Current == true)
                    {
                        current = car;
                        break;
                    }
                }
                return current;
            }
            set
            {
                foreach (DataUnitHero car in Items)
                {
                    // Only the assigned unit keeps the flag; null clears every unit.
                    car.SetCurrent(value == car);
                }
            }
        }

        public DataUnitHero GetRandom(List<DataUnitHero> inScene)
        {
            DataUnitHero item = (DataUnitHero)Items.RandomElement();
            // Keeps drawing while the pick is already in the scene and another unit is still free;
            // when all units are in the scene, the first draw is kept.
            while (inScene.Contains(item) && Items.Any(i => !inScene.Contains(i as DataUnitHero)))
            {
                item = (DataUnitHero)Items.RandomElement();
            };
            return item;
        }

        public DataUnitHero Random => (DataUnitHero)Items.RandomElement();
        protected override ReferenceType ReferenceType => ReferenceType.Units;

        protected override Data Create(Dictionary<string, object> dictionary) => new DataUnitHero(dictionary);

        /// <summary>
        /// Ids come from the item count, e.g. "0" for the first unit created into an empty
        /// collection.
        /// </summary>
        protected override Data Create(IReference reference) => new DataUnitHero(Items.Count.ToString(), reference);

        public DataUnitHero GetById(int galleryId){
            Debug.LogFormat("In Items with length {0} get elem by id = {1}", Items.Count, galleryId);
            foreach (DataUnitHero item in Items)
                {
                    // Matching compares the reference's gallery id and stops at the first hit.
                    if(item.Reference.GalleryId == galleryId) { Debug.Log("Check id: " + item.Reference.GalleryId + " galleryId: " + galleryId); return item; }       
                }
            return null;
        }

        public void TrySetCurrent(DataUnitHero unit)
        {
            if (unit.Bought)
            {
            }
        }
    }
}
