/*
 * Tracks which season in the collection is marked current, finds seasons by the gallery id of
 * their reference, and draws random seasons. TrySetCurrent combines the id lookup with a bought
 * check before switching the current season.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace CyreLor
{
    public class DataSeasons : DataCollection
    {
        public DataSeason Current
        {
            get
            {
                DataSeason season = null;
                // Returns the first item flagged current, or null when none is; if several carry
                // the flag, the earliest in Items wins.
                foreach (DataSeason car in Items)
                {
                    if (car.Current == true)
                    {
                        season = car;
                        break;
                    }
                }
                return season;
            }
            set
            {
                // Writing rewrites the flag on every item, so at most the assigned one stays
                // current; assigning null clears all of them.
                foreach (DataSeason car in Items)
                {
                    car.SetCurrent(value == car);
                }
            }
        }

        public DataSeason GetRandom(List<DataSeason> inScene)
        {
            DataSeason item = (DataSeason)Items.RandomElement();
            // Redraws only while the pick is already in the scene and some season is still absent
            // from it; if every season is in the scene, the first draw is returned, so the loop
            // still ends.
            while (inScene.Contains(item) && Items.Cast<DataSeason>().Any(s => !inScene.Contains(s)))
            {
                item = (DataSeason)Items.RandomElement();
            };
            return item;
        }

        public DataSeason Random => (DataSeason)Items.RandomElement();
        protected override ReferenceType ReferenceType => ReferenceType.Seasons;

        protected override Data Create(Dictionary<string, object> dictionary) => new DataSeason(dictionary);

        /// <summary>
        /// The new id is the item count at creation, so with three items held it is "3".
        /// </summary>
        protected override Data Create(IReference reference) => new DataSeason(Items.Count.ToString(), reference);

        public DataSeason GetById(int galleryId){
            Debug.LogFormat("In Items with length {0} get elem by id = {1}", Items.Count, galleryId);
            foreach (DataSeason item in Items)
                {
                    // Returns the first item whose gallery id matches, or null after checking all.
                    if(item.Reference.GalleryId == galleryId) { Debug.Log("Check id: " + item.Reference.GalleryId + " galleryId: " + galleryId); return item; }       
                }
            return null;
        }

        public void TrySetCurrent(int galleryId)
        {
            DataSeason season = GetById(galleryId);
            
            // An unknown or unbought season leaves the current one unchanged.
            if (season != null && season.Bought)
            {
                Current = season;
            }
        }
    }
}
