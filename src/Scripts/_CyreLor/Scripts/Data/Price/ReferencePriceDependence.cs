/*
 * Extends the resource price with a pointer to a second value, a reference type plus id, that
 * subclasses pass to payer.GetDependence to scale or pick the price. Both fields round-trip
 * through the dictionary after the base fields, so a subclass that calls base.Serialize or
 * base.Deserealize gets them for free.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	public class ReferencePriceDependence : ReferencePriceResource
	{
		public ReferenceType DependenceReferenceType
		{
			get
			{
				return dependenceReferenceType;
			}
			set
			{
				dependenceReferenceType = value;
			}
		}

		public string DependenceReferenceId
		{
			get
			{
				return dependenceReferenceId;
			}
			set
			{
				dependenceReferenceId = value;
			}
		}

		/// <summary>
		/// Defaults to the Units type and the "units.ship001" id until the inspector or Deserealize
		/// sets other values.
		/// </summary>
		[SerializeField]
		private ReferenceType dependenceReferenceType = ReferenceType.Units;

		[SerializeField]
		private string dependenceReferenceId = "units.ship001";

		public override Dictionary<string, object> Serialize()
		{
			Dictionary<string, object> dictionary = base.Serialize();
			// The enum is stored as its integer value, so renumbering ReferenceType members would
			// remap saved data.
			dictionary["dependenceReferenceType"] = (int)dependenceReferenceType;
			dictionary["dependenceReferenceId"] = dependenceReferenceId;
			return dictionary;
		}

		public override void Deserealize(Dictionary<string, object> dictionary)
		{
			base.Deserealize(dictionary);
			// The value is read back as a long and narrowed through int into the enum, so the
			// stored number must come out of Extract as a long.
			dependenceReferenceType = (ReferenceType)(int)dictionary.Extract<long>("dependenceReferenceType");
			dependenceReferenceId = dictionary.Extract<string>("dependenceReferenceId");
		}
		public ReferencePriceDependence(Dictionary<string, object> dictionary) : base(dictionary: dictionary) { }
		public ReferencePriceDependence() { }
	}
}
