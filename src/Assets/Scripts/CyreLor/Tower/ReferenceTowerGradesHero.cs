/*
 * Ordered list of grades for one tower, seen by ReferenceCollection as IReference items. It can be
 * filled from serialized data, through SetList or Save, or built from a dictionary.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace CyreLor
{
    [Serializable]
    public class ReferenceTowerGradesHero : ReferenceCollection
    {
        [SerializeField] private List<ReferenceTowerGradeHero> items;


        public override List<IReference> Items
        {
            get
            {
                // A null list becomes an empty one before conversion.
                if (items == null)
                {
                    items = new List<ReferenceTowerGradeHero>();
                }
                return items.Convert<ReferenceTowerGradeHero>();
            }
        }

        public void SetList(List<ReferenceTowerGradeHero> list)
        {
            items = list;
        }

        public override void Save(List<IReference> list)
        {
            items = list.Convert<ReferenceTowerGradeHero>();
        }

        public override IReference CreateItem(Dictionary<string, object> dictionary) => new ReferenceTowerGradeHero(dictionary);

        /// <summary>
        /// ReferenceTowerHero uses this to build its grades from the nested "grades" dictionary.
        /// </summary>
        public ReferenceTowerGradesHero(Dictionary<string, object> dictionary) : base(dictionary)
        {
        }
    }
}
