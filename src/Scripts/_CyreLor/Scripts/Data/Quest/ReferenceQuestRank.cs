/*
 * Tracks the player's rank level as quest progress. Init subscribes Check to changes of the
 * "resources.experience" resource and runs it once. Check copies the rank system's current level
 * when one exists.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace CyreLor
{
	[Serializable]
	public class ReferenceQuestRank : ReferenceQuest
	{
		/// <summary>
		/// Read fresh from the rank system on each access rather than cached.
		/// </summary>
		private IRank CurrentRank => StaticType.RankSystem.Instance<IRankSystem>().Current;
		private DataResource DataExperience => ReferenceType.Resources.GetData<DataResource>("resources.experience");

		public override string QuestType => "quest.rank";

		public ReferenceQuestRank() { }

		public override void Init(IPayer payer)
		{
			DataExperience.OnChangedItem += Check;
			Check();
			base.Init(payer);
		}

		public override void Check()
		{
			if (CurrentRank != null)
			{
				// When no current rank exists the stored amount is left as it was, but base.Check
				// still runs.
				Data.SetAmount(CurrentRank.Level);
			}
			base.Check();
		}
		public ReferenceQuestRank(Dictionary<string, object> dictionary) : base(dictionary: dictionary) { }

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
