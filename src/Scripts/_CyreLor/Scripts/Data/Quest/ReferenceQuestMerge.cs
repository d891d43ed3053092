/*
 * Counts merges of units: Init subscribes Check to the units collection's merge event. The name
 * shows the current grade's target amount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	[Serializable]
	public class ReferenceQuestMerge : ReferenceQuest
	{
		public override string Name => CurrentGrade != null ? string.Format(base.Name.Translate(), CurrentGrade.Amount) : base.Name;

		public override string QuestType => "quest.merge";

		private DataUnitsMerge dataUnits;

		public override void Init(IPayer payer)
		{
			dataUnits = ReferenceType.Units.GetDatas<DataUnitsMerge>();
			dataUnits.OnMerge += Check;
			// No initial Check is made, so progress starts from the saved amount rather than
			// counting an extra merge.
			base.Init(payer);
		}

		public override void Check()
		{
			// Every call to Check counts as exactly one merge.
			Data.IncrementAmount(1);
			base.Check();
		}
		public ReferenceQuestMerge() { }
		public ReferenceQuestMerge(Dictionary<string, object> dictionary) : base(dictionary: dictionary) { }
	}
}
