/*
 * Requirement met when the payer's quest with this Id is completed or collected. Progress is the
 * quest's amount measured against its current grade.
 */
using System.Collections.Generic;
using System;

namespace CyreLor
{
	/// <summary>
	/// Условие: квест с id этого условия выполнен.
	/// </summary>
	[Serializable]
	public class RequirementQuestComplete : Requirement
	{
		public override string RequirementType => "requirement.questComplete";

		/// <summary>
		/// Unlike GetQuest, this checks the quest's reference data, not the payer's own data.
		/// </summary>
		public override bool IsNull => Id.IsNullOrEmpty() || ReferenceType.Quests.GetData<DataQuest>(Id) == null;

		public override string Description => IsNull ? "" : ReferenceType.Quests.GetData<DataQuest>(Id).Reference.Name.Translate();

		private DataQuest GetQuest(IPayer payer)
		{
			if (Id.IsNullOrEmpty())
			{
				return null;
			}
			return payer.GetDatas<DataCollection>(ReferenceType.Quests)?.GetItem<DataQuest>(Id);
		}

		public override bool Check(IPayer payer)
		{
			var quest = GetQuest(payer);
			// A payer without this quest passes the check.
			return quest == null || quest.State == QuestState.Completed || quest.State == QuestState.Collected;
		}

		public override double Percent(IPayer payer)
		{
			var quest = GetQuest(payer);
			if (Check(payer) || quest.CurrentGrade == null)
			{
				return 1;
			}
			// Capped at 1, so an amount above the grade target still shows full progress.
			return Math.Min(1d, quest.Amount / quest.CurrentGrade.Amount);
		}

		public override string Text(IPayer payer)
		{
			var quest = GetQuest(payer);
			if (quest == null || quest.CurrentGrade == null)
			{
				return "";
			}
			// The amount is capped for display, so 7 of 5 shows as "5/5".
			return Math.Min(quest.Amount, quest.CurrentGrade.Amount) + "/" + quest.CurrentGrade.Amount;
		}

		public RequirementQuestComplete(Dictionary<string, object> dictionary) : base(dictionary: dictionary) { }
	}
}
