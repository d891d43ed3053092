using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{

    /// <summary>
    /// Represents a collection of ReferenceSeason objects.
    /// </summary>
    [Serializable]
    public class ReferenceSeasons : ReferenceCollection
    {

        [SerializeField]
        private List<ReferenceSeason> items;

        /// <summary>
        /// Reference Items getter. Will create new instance if items is null.
        /// </summary>
        public override List<IReference> Items
        {
            get
            {
                if (items == null)
                {
                    items = new List<ReferenceSeason>();
                }

                return items.Convert<IReference>();
            }
        }

        public void SetList(List<ReferenceSeason> list)
        {
            items = list;
        }

        public override void Save(List<IReference> list)
        {
            items = list.Convert<ReferenceSeason>();
        }

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceSeason(dictionary);
        }
    }
}
