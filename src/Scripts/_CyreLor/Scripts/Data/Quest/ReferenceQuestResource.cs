/*
 * Completes a quest once a resource value reaches the current grade's amount, without storing
 * progress in the quest data. The resource comes from a ReferenceGetter, cast to DataResource.
 * Init subscribes Check to its changes and checks once. GetReward pays every reward in the grade's
 * reward list.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace CyreLor
{
	[Serializable]
	public class ReferenceQuestResource : ReferenceQuest
	{
		[SerializeField]
		private ReferenceGetter resource;
		public DataResource DataResource => (DataResource)resource.Data;

		public override string QuestType => "quest.resource";

		public override void Init(IPayer payer = null)
		{
			Debug.LogFormat("ReferenceQuestResource Init");
			DataResource.OnChangedItem += Check;
			Check();
		}

		public override void Check()
		{
			Debug.LogFormat("Check {0} GRADE {1}  DataResource {2} Data.Amount {3}", Data.State, CurrentGrade?.Amount, DataResource.Value, Data.Amount);
			// Only a started quest with a grade completes: grade 100 with value 120 completes,
			// while value 80 waits for the next change.
			if (Data.State == QuestState.Started && CurrentGrade != null && CurrentGrade.Amount <= DataResource.Value)
			{
				Complete();
			}
		}

		public override void GetReward(IPayer payer)
		{
			// The threshold is tested again at payout time, so a resource that dropped below the
			// grade amount pays nothing.
			if (CurrentGrade != null && CurrentGrade.Amount <= DataResource.Value)
			{
				for (int i = 0; i < CurrentGrade.Rewards.Items.Count; i++)
				{
					var reward = CurrentGrade.Rewards.Items[i] as ReferenceRewardUniversal;
					reward.Pay(payer);
				}
			}
		}
		public ReferenceQuestResource() { }
		public ReferenceQuestResource(Dictionary<string, object> dictionary) : base(dictionary: dictionary) { }

		public override Dictionary<string, object> Serialize()
		{
			return base.Serialize();
		}

		public override void Deserealize(Dictionary<string, object> dictionary)
		{
			base.Deserealize(dictionary);
		}
	}
}
