/*
 * Defines a requirement that is met when the payer owns at least one merge unit at level
 * unitLevel. The level is looked up in the ItemsByLevel map of DataUnitsMerge in two places: the
 * config taken from ReferenceType.Units feeds ReferenceUnit and Icon, and the payer's own data
 * feeds Check. Serialize and Deserealize store unitLevel under "unitLevel" after the base fields.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace CyreLor
{
	/// <summary>
	/// Условие: получен юнит уровня unitLevel.
	/// </summary>
	[Serializable]
	public class RequirementUnitLevel : Requirement
	{
		[SerializeField]
		private long unitLevel = 1;

		public override string RequirementType => "requirement.unitLevel";

		public long UnitLevel => unitLevel;

		/// <summary>
		/// Конфиг требуемого юнита.
		/// </summary>
		public ReferenceUnit ReferenceUnit
		{
			get
			{
				DataUnitMerge unit;
				// This gives null when no unit exists at this level, so Icon falls back to the
				// base icon.
				if (!ReferenceType.Units.GetDatas<DataUnitsMerge>().ItemsByLevel.TryGetValue(unitLevel, out unit))
				{
					return null;
				}
				return unit.Reference;
			}
		}

		public override string Icon => ReferenceUnit != null ? ReferenceUnit.Icon : base.Icon;

		public override bool Check(IPayer payer)
		{
			DataUnitMerge unit;
			return payer.GetDatas<DataUnitsMerge>(ReferenceType.Units).ItemsByLevel.TryGetValue(unitLevel, out unit) && unit.OwnNumber > 0;
		}

		public override Dictionary<string, object> Serialize()
		{
			var dictionary = base.Serialize();
			dictionary["unitLevel"] = unitLevel;
			return dictionary;
		}

		public override void Deserealize(Dictionary<string, object> dictionary)
		{
			base.Deserealize(dictionary);
			unitLevel = dictionary.Extract<long>("unitLevel");
		}

		public RequirementUnitLevel(Dictionary<string, object> dictionary) : base(dictionary: dictionary) { }
	}
}
