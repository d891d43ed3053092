/*
 * Returns a price from a serialized table of amounts, indexed by the level the payer reports for
 * the referenced dependence, and converts that table to and from dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	[Serializable]
	public class ReferencePriceTable : ReferencePriceDependence
	{
		[SerializeField]
		private long[] amounts;

		public override double GetAmount(IPayer payer, long count = 1)
		{
			var upgrage = payer.GetDependence(DependenceReferenceType, DependenceReferenceId);
			if (amounts.Length == 0)
			{
				return 0;
			}
			// Levels outside the table are clamped to its ends: with amounts {10, 20, 30}, level
			// -1 gives 10, level 5 gives 30 and level 1 gives 20.
			if (upgrage < 0)
			{
				return amounts[0];
			}
			if (upgrage >= amounts.Length)
			{
				return amounts[amounts.Length-1];
			}
			return amounts[upgrage];
		}

		public override Dictionary<string, object> Serialize()
		{
			Dictionary<string, object> dictionary = base.Serialize();
			dictionary["amounts"] = amounts;
			return dictionary;
		}

		public override void Deserealize(Dictionary<string, object> dictionary)
		{
			base.Deserealize(dictionary);
			amounts = dictionary.Extract<List<long>>("amounts")?.ToArray();
		}
		public ReferencePriceTable() { }
		public ReferencePriceTable(Dictionary<string, object> dictionary) : base(dictionary: dictionary) { }
	}
}
