/*
 * Tracks how many of one merge unit, chosen by unitId, the player owns. Init resolves and caches
 * the unit data, subscribes Check to its changes and checks once. The name is formatted with the
 * grade amount and the unit's level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	[Serializable]
	public class ReferenceQuestUnit : ReferenceQuest
	{
		[SerializeField]
		private string unitId = "";
		public override string Name => CurrentGrade != null ? string.Format(base.Name.Translate(), CurrentGrade.Amount, DataUnit.Reference.Level) : base.Name;

		public string UnitId {
			get => unitId;
			set {
				unitId = value;
			}
		}
		public override string QuestType => "quest.unit";

		private DataUnitMerge dataUnit;
		private DataUnitMerge DataUnit
		{
			get
			{
				if (dataUnit == null)
				{
					dataUnit = ReferenceType.Units.GetData<DataUnitMerge>(unitId);
				}
				return dataUnit;
			}
		}

		public override void Init(IPayer payer)
		{
			// Accessing DataUnit here fills the dataUnit field that Check reads directly, so Init
			// has to run before any Check.
			DataUnit.OnChangedItem += Check;
			Check();
			base.Init(payer);
		}

		public override void Check()
		{
			// Sets the quest amount to the owned count, which can fall as well as rise.
			Data.SetAmount(dataUnit.OwnNumber);
			base.Check();
		}
		public ReferenceQuestUnit(Dictionary<string, object> dictionary) : base(dictionary: dictionary) { }

		public override Dictionary<string, object> Serialize()
		{
			Dictionary<string, object> dictionary = base.Serialize();
			dictionary["unitId"] = unitId;
			return dictionary;
		}

		public override void Deserealize(Dictionary<string, object> dictionary)
		{
			base.Deserealize(dictionary);
			unitId = dictionary.Extract<string>("unitId");
		}
	}
}
