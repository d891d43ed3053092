/*
 * Editor-serialized collection of level references plus a StartCycle setting that defaults to 20.
 * CreateItem builds a ReferenceLevel from a dictionary and numbers it by its position in the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    [Serializable]
	public class ReferenceLevels : ReferenceCollection
    {
        [SerializeField] private Int32 startCycle = 20;
        
        public Int32 StartCycle
        {
            get { return this.startCycle; }
        }

        [SerializeField] private List<ReferenceLevel> items;

		public override List<IReference> Items
		{
            get
            {
                if (this.items == null)
                {
                    this.items = new List<ReferenceLevel>();
                }

                // Null is replaced with an empty list first, so callers always get a list, even
                // when nothing was serialized.
                return this.items.Convert<ReferenceLevel>();
            }
		}



        public void SetList(List<ReferenceLevel> list)
        {
            this.items = list;
        }
        //=======================================================================

        public override void Save(List<IReference> list)
        {
            this.items = list.Convert<ReferenceLevel>();
        }

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            ReferenceLevel level = new ReferenceLevel(dictionary);

            // Order is the current count, so the new level is numbered 0, 1, 2 and so on; with 5
            // existing levels it gets Order 5 and Id "levels.5". It is not added to the list here.
            level.Order = this.items.Count;
            level.Id = "levels." + level.Order;
            // Prefab is cleared, so ReferenceLevel.Deserealize can fill in its default stage path
            // on a later load.
            level.Prefab = "";
            return level;
        }
    }
}
