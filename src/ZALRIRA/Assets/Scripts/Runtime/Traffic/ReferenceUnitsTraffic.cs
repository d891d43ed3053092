/*
 * Config collection of garage cars, plus a separate price that belongs to the whole collection.
 * Items returns the cars as IReference and creates an empty list when none was serialized. Save
 * replaces the cars with a converted list.
 */
namespace CyreLor.TRAFFIC
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Машины гаража и цена покупки случайной машины.
    /// </summary>
    [Serializable]
    public class ReferenceUnitsTraffic : ReferenceCollection
    {
        [SerializeField]
        private List<ReferenceUnitTraffic> items;
        [SerializeField]
        private ReferencePriceResource price;

        public IPrice Price
        {
            get { return price; }
        }

        public override List<IReference> Items
        {
            get
            {
                if (items == null)
                {
                    items = new List<ReferenceUnitTraffic>();
                }
                return items.Convert();
            }
        }

        public override void Save(List<IReference> list)
        {
            items = list.Convert<ReferenceUnitTraffic>();
        }

        /// <summary>
        /// Builds each car from its own dictionary when the collection is read.
        /// </summary>
        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceUnitTraffic(dictionary);
        }
    }
}
