/*
 * Holds the farm bonus references plus farm-wide tuning values: a seeds income coefficient, a shop
 * item count and the starting profits for each slot.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	[System.Serializable]
	public class ReferenceBonusesFarm : ReferenceCollection
	{
		[SerializeField] private List<ReferenceBonusFarm> items;

		/// <summary>
		/// 0.0001f is a float literal widened to double, so the stored default is the nearest float
		/// value.
		/// </summary>
		[SerializeField] private double seedsIncomeCoefficient = 0.0001f;
		[SerializeField] private int shopItemsCount = 10;
		[SerializeField] private List<double> slotProfitsStartValue = new List<double>();

		public double SeedsIncomeCoefficient { get { return seedsIncomeCoefficient; } }
		public int ShopItemsCount { get { return shopItemsCount; } }
		public List<double> SlotProfitsStartValue { get { return slotProfitsStartValue; } }

		public override List<IReference> Items => items.Convert();

		public override void Save(List<IReference> list)
		{
			// Replaces the list with the given references converted to ReferenceBonusFarm.
			items = list.Convert<ReferenceBonusFarm>();
		}

		public override IReference CreateItem(Dictionary<string, object> dictionary)
		{
			var bonus = new ReferenceBonusFarm(dictionary);
			return bonus;
		}
	}
}
