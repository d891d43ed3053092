/*
 * Slot configs and their collection. ReferenceSlot keeps only the Reference keys. The collection
 * holds ReferenceSlotFarm items and also carries slot and spawn limits plus two offline earning
 * prices, one paid by ads and one by a resource.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг слота.
    /// Содержит константные значение.
    /// Изменяемые значения помещяются в данные.
    /// </summary>
    [Serializable]
    public class ReferenceSlot : Reference
    {
        public ReferenceSlot(Dictionary<string, object> dictionary) : base(dictionary) { }
        public override Dictionary<string, object> Serialize()
        {
            var result = base.Serialize();
            return result;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
        }
    }

    /// <summary>
    /// Конфиг слотов.
    /// Содержит константные значение.
    /// Изменяемые значения помещяются в данные.
    /// </summary>
    [Serializable]
    public class ReferenceSlots : ReferenceCollection
    {
        /// <summary>
        /// These limits and prices are inspector fields only; this collection writes no dictionary
        /// keys for them.
        /// </summary>
        [SerializeField] private long maxSlots = 15;
        [SerializeField] private long maxSpawns = 10;
        [SerializeField] private ReferencePriceAds offLineEarningAdsPrice;
        [SerializeField] private ReferencePriceResource offLineEarningGemsPrice;
        /// <summary>
        /// Both the list and CreateItem use ReferenceSlotFarm rather than ReferenceSlot, so
        /// dictionaries loaded through this collection become ReferenceSlotFarm items.
        /// </summary>
        [SerializeField] private List<ReferenceSlotFarm> items;

        /// <summary>
        /// The concrete price configs are exposed only through the IPrice interface.
        /// </summary>
        public IPrice OffLineEarningAdsPrice => offLineEarningAdsPrice;
        public IPrice OffLineEarningGemsPrice => offLineEarningGemsPrice;

        public long MaxSlots => maxSlots;
        public long MaxSpawns => maxSpawns;
        public override List<IReference> Items => items.Convert<ReferenceSlotFarm>();

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceSlotFarm(dictionary);
        }
    }
}
