/*
 * Prices a resource as a geometric series whose exponent starts at the payer's current dependence
 * value. Check and GetMaximumCount look up the payer's stored data for ResourceType and ResourceId
 * and hand this price to it. When that entry is missing they log an error and refuse: false, or a
 * maximum of zero. The ratio q is saved after the dependence fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	[Serializable]
	public class ReferencePriceGeometryProgression : ReferencePriceDependence
	{
		/// <summary>
		/// Ratio of the progression; each further unit costs q times the one before.
		/// </summary>
		[SerializeField]
		private double q;

		public override string PriceType
		{
			get
			{
				return "price.resource.geometryProgression";
			}
		}

		public override double GetAmount(IPayer payer, long count = 1)
		{
			var sum = 0d;
			// Item i costs base × q^(dependence + i). With base 10, q 2, dependence 3 and count 2
			// this is 10·8 + 10·16 = 240. A count of zero or less leaves the sum at 0.
			for (int i = 0; i < count; i += 1)
			{
				sum += base.GetAmount(payer, 1) * Math.Pow(q, payer.GetDependence(DependenceReferenceType, DependenceReferenceId) + i);
			}
			// Only the total is rounded, using the inherited round setting, not each term.
			return sum.Round(round);
		}

		public override bool Check(IPayer payer, long count = 1)
		{
			Data data = null;
			if (!payer.GetDatas<DataCollection>(ResourceType).Dictionary.TryGetValue(ResourceId, out data))
			{
				Debug.LogErrorFormat("Resource ID: {0} was not found!", ResourceId);
				return false;
			}
			// The resource data decides affordability, calling back into this price for the
			// amount.
			return data.CheckPay(this, payer, count);
		}

		public override long GetMaximumCount(IPayer payer)
		{
			Data data = null;
			if (!payer.GetDatas<DataCollection>(ResourceType).Dictionary.TryGetValue(ResourceId, out data))
			{
				Debug.LogErrorFormat("Resource ID: {0} was not found!", ResourceId);
				return 0;
			}
			return data.GetMaximumCount(this, payer);
		}

		public override Dictionary<string, object> Serialize()
		{
			Dictionary<string, object> dictionary = base.Serialize();
			dictionary["q"] = q;
			return dictionary;
		}

		public override void Deserealize(Dictionary<string, object> dictionary)
		{
			base.Deserealize(dictionary);
			q = dictionary.Extract<double>("q");
		}

		public ReferencePriceGeometryProgression(Dictionary<string, object> dictionary) : base(dictionary: dictionary) { }
		public ReferencePriceGeometryProgression() { }
	}
}
