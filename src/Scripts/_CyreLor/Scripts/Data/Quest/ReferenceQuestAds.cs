/*
 * Counts growth of the "resources.ads" resource toward the quest's grade. Init fetches that
 * resource and subscribes Check to its changes. Each Check adds the rise since the last recorded
 * value, then records the new value.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace CyreLor
{
	[Serializable]
	public class ReferenceQuestAds : ReferenceQuest
	{
		[SerializeField]
		private string resourceId = "resources.ads";
		/// <summary>
		/// Fills the translated name's placeholder with the current grade's target amount.
		/// </summary>
		public override string Name => CurrentGrade != null ? string.Format(base.Name.Translate(), CurrentGrade.Amount) : base.Name;

		public override string QuestType => "quest.ads";

		private DataResource dataResource;

		public override void Init(IPayer payer)
		{
			// This must be assigned before the Check call below, which reads dataResource.
			dataResource = ReferenceType.Resources.GetData<DataResource>(resourceId);
			dataResource.OnChangedItem += Check;
			Check();
			base.Init(payer);
		}

		public override void Check()
		{
			// Adds only the difference since the last check: last 3 and value 5 add 2. The
			// increment must come before SetLastAmount, or the difference would always be zero.
			Data.IncrementAmount(dataResource.Value - Data.LastAmount);
			Data.SetLastAmount(dataResource.Value);
			base.Check();
		}
		public ReferenceQuestAds(Dictionary<string, object> dictionary) : base(dictionary: dictionary) { }
		public ReferenceQuestAds() { }
	}
}
