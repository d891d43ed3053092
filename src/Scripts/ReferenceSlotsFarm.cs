/*
 * Keeps farm slot references with a slot cap, 9 by default, and an ad price for offline earnings
 * exposed as IPrice. Save and Items convert between generic and typed lists, and CreateItem builds
 * one slot from a dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	[System.Serializable]
	public class ReferenceSlotsFarm : ReferenceCollection
	{
		[SerializeField] private int maxSlots = 9;
		[SerializeField] private List<ReferenceSlotFarm> items = null;

		[SerializeField] private ReferencePriceAds offLineEarningAdsPrice = null;

		public IPrice OffLineEarningAdsPrice { get { return offLineEarningAdsPrice; } }
		public int MaxSlots { get { return maxSlots; } }
		public override List<IReference> Items => items.Convert();

		public override void Save(List<IReference> list)
		{
			items = list.Convert<ReferenceSlotFarm>();
		}

		public override IReference CreateItem(Dictionary<string, object> dictionary)
		{
			return new ReferenceSlotFarm(dictionary);
		}
	}
}
