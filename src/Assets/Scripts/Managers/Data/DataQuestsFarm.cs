/*
 * Keeps three farm quest slots. Each slot holds an active quest id, random gem and experience
 * rewards, a required gain and the absolute resource value to reach. GetInactiveQuest draws a
 * quest for a slot and passes it to ActivateQuest. ActivateQuest rolls the numbers, writes them
 * into the slot fields and into the quest's first grade and rewards, starts the quest and sends
 * the data. Serialize stores the fifteen slot values. Extract reads them back and pushes them into
 * the same references, so a loaded quest shows its saved rewards and target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Math = UnityEngine.Mathf;
using Random = UnityEngine.Random;

namespace CyreLor.FARM
{
	[Serializable]
	public class DataQuestsFarm : DataQuests
	{
		private string          active1 = "";
		private string          active2 = "";
		private string          active3 = "";

		private long            gems1;
		private long            gems2;
		private long            gems3;

		private long            exp1;
		private long            exp2;
		private long            exp3;

		private double          amount1;
		private double          amount2;
		private double          amount3;

		private double          tAmount1;
		private double          tAmount2;
		private double          tAmount3;

		private DataFarm        farm;


		/// <summary>
		/// Built fresh on each read, always three entries in slot order. An empty string marks a
		/// free slot, and callers index it with slot 0 to 2.
		/// </summary>
		public List<string> ActiveItems => new List<string> { active1, active2, active3 };

		private List<long> gems
		{
			get { return new List<long> { gems1, gems2, gems3 }; }
		}

		private List<long> exp
		{
			get { return new List<long> { exp1, exp2, exp3 }; }
		}

		private List<double> amount
		{
			get { return new List<double> { amount1, amount2, amount3 }; }
		}

		private List<double> tAmount
		{
			get { return new List<double> { tAmount1, tAmount2, tAmount3 }; }
		}

		/// <summary>
		/// Farm data is looked up once and cached. Its rank level caps the experience roll in
		/// ActivateQuest.
		/// </summary>
		private DataFarm Farm
		{
			get
			{
				if (farm == null)
					farm = ReferenceType.Farm.GetDatas<DataFarm>();

				return farm;
			}
		}

		public string GetInactiveQuest(int slot, IPayer payer)
		{
			string questId = null;
			DataQuestFarm quest = null;
			
			bool quested = false;

			do
			{
				quest = (DataQuestFarm) Items.GetAtRandom();
				questId = quest.ReferenceId;

				// With more than three quests, a quest active in any slot is redrawn. With exactly
				// three, the quest already in this slot may come back, but those in the other
				// slots may not. With two or fewer, the first draw is kept, because the loop only
				// repeats when more than two exist.
				quested = ActiveItems.Contains(questId) && (Items.Count > 3 || ActiveItems[slot] != questId);

			} while (Items.Count > 2 & quested);

			// The slot id is cleared before activation, and ActivateQuest then writes the new id.
			switch (slot)
			{
				case 0: active1 = ""; break;
				case 1: active2 = ""; break;
				case 2: active3 = ""; break;
			}

			ActivateQuest(quest, slot, payer);
			
			return questId;
		}

		protected override Data        Create(Dictionary<string, object> dictionary)
		{
			return new DataQuestFarm(dictionary);
		}

		protected override Data        Create(IReference reference)
		{
			return new DataQuestFarm(Items.Count.ToString(), reference);
		}

		protected override void        Extract(Dictionary<string, object> fullData)
		{
			base.Extract(fullData);

			active1	= fullData.Extract<string>("active1");
			active2	= fullData.Extract<string>("active2");
			active3	= fullData.Extract<string>("active3");

			gems1	= fullData.Extract<long>("gems1");
			gems2	= fullData.Extract<long>("gems2");
			gems3	= fullData.Extract<long>("gems3");

			exp1	= fullData.Extract<long>("exp1");
			exp2	= fullData.Extract<long>("exp2");
			exp3	= fullData.Extract<long>("exp3");

			amount1	= fullData.Extract<double>("amount1");
			amount2	= fullData.Extract<double>("amount2");
			amount3	= fullData.Extract<double>("amount3");

			tAmount1 = fullData.Extract<double>("targetAmount1");
			tAmount2 = fullData.Extract<double>("targetAmount2");
			tAmount3 = fullData.Extract<double>("targetAmount3");

			ReferenceQuestGrade refGrade = null;

			// Only slots with a saved id are restored. Reward index 0 takes gems and index 1 takes
			// experience, the same order ActivateQuest writes.
			if (!active1.IsNullOrEmpty())
			{
				DataQuestFarm dataQuest = GetItem<DataQuestFarm>(active1);
				refGrade = (ReferenceQuestGrade)dataQuest.Reference.Grades.Items[0];

				((ReferenceRewardUniversal)refGrade.Rewards.Items[0]).Amount = gems1;
				((ReferenceRewardUniversal)refGrade.Rewards.Items[1]).Amount = exp1;
				
				dataQuest.Amount = amount1;
				refGrade.Amount = tAmount1;

				// Init runs after the saved amounts are written, so the reference is built from
				// the restored values.
				dataQuest.Reference.Init();
			}
			
			if (!active2.IsNullOrEmpty())
			{
				DataQuestFarm dataQuest = GetItem<DataQuestFarm>(active2);
				refGrade = (ReferenceQuestGrade)dataQuest.Reference.Grades.Items[0];

				((ReferenceRewardUniversal)refGrade.Rewards.Items[0]).Amount = gems2;
				((ReferenceRewardUniversal)refGrade.Rewards.Items[1]).Amount = exp2;

				dataQuest.Amount = amount2;
				refGrade.Amount = tAmount2;

				dataQuest.Reference.Init();
			}
			
			if (!active3.IsNullOrEmpty())
			{
				DataQuestFarm dataQuest = GetItem<DataQuestFarm>(active3);
				refGrade = (ReferenceQuestGrade)dataQuest.Reference.Grades.Items[0];

				((ReferenceRewardUniversal)refGrade.Rewards.Items[0]).Amount = gems3;
				((ReferenceRewardUniversal)refGrade.Rewards.Items[1]).Amount = exp3;

				dataQuest.Amount = amount3;
				refGrade.Amount = tAmount3;

				dataQuest.Reference.Init();
			}
		}

		public override Dictionary<string, object>
		                               Serialize()
		{
			var result = base.Serialize();

			result["active1"]	= active1;	
			result["active2"]	= active2;	
			result["active3"]	= active3;

			result["gems1"]	= gems1;	
			result["gems2"]	= gems2;	
			result["gems3"]	= gems3;

			result["exp1"]	= exp1;	
			result["exp2"]	= exp2;	
			result["exp3"]	= exp3;	

			result["amount1"]	= amount1;	
			result["amount2"]	= amount2;	
			result["amount3"]	= amount3;

			result["targetAmount1"]	= tAmount1;	
			result["targetAmount2"]	= tAmount2;	
			result["targetAmount3"]	= tAmount3;

			return result;
		}

		protected override void Init()
		{
			base.Init();
		}

		private void ActivateQuest(DataQuestFarm quest, int slot, IPayer payer)
		{
			double plus	= 0;
			double target = 0;

			if (quest.Reference.Id == "quests.gold" || quest.Reference.Id == "quests.seeds")
			{
				// Substring(7) drops the seven-character "quests." prefix, so "quests.gold"
				// becomes "resources.gold.total".
				string currentValueId = "resources." + quest.Reference.Id.Substring(7) + ".total";
				var currentValue = ReferenceType.Resources.GetData<DataResource>(currentValueId).Value;

				// Bigger lifetime totals give bigger goals. For a total of 1000 and a random term
				// of 1.2, the divisor is 2.0 and plus is round(20 + 500) = 520.
				plus = System.Math.Round(20.0 + currentValue / (0.8 + 2.4f.GetRandomF()));
			}
			else
			{
				var randomed = (ReferenceQuestResourceRandomized)quest.Reference;

				// Other quests roll a whole-number gain from the reference's minimum and maximum.
				// The range handed to GetRandom is max - min + 1.
				plus = randomed.MinValue + ((int)(randomed.MaxValue - (int)randomed.MinValue + 1)).GetRandom();
			}

			// target is absolute: the resource value at activation plus the gain. Progress
			// therefore counts from the moment the quest starts.
			target = quest.Reference.DataResource.Value + plus;

			switch (slot)
			{
				case 0:
					gems1	= 2 + 5.GetRandom();
					// GetRandom applies to Math.Min(12, level) before the multiplication by 50.
					// The experience roll stops growing past rank level 12.
					exp1	= 200 + 50 * Math.Min(12, (int)Farm.Rank.Current.Level).GetRandom();
					active1	= quest.Reference.Id;
					amount1	= plus;
					tAmount1	= target;
					break;
				case 1:
					gems2	= 2 + 5.GetRandom();
					exp2	= 200 + 50 * Math.Min(12, (int)Farm.Rank.Current.Level).GetRandom();
					active2 = quest.Reference.Id;
					amount2	= plus;
					tAmount2 = target;
					break;
				case 2:
					gems3	= 2 + 5.GetRandom();
					exp3	= 200 + 50 * Math.Min(12, (int)Farm.Rank.Current.Level).GetRandom();
					active3 = quest.Reference.Id;
					amount3	= plus;
					tAmount3 = target;
					break;
			}

			// The reward order matters: index 0 gets gems and index 1 gets experience, and Extract
			// relies on this order when restoring.
			var refGrade = (ReferenceQuestGrade)GetItem<DataQuestFarm>(ActiveItems[slot]).Reference.Grades.Items[0];

			((ReferenceRewardUniversal)refGrade.Rewards.Items[0]).Amount = gems[slot];
			((ReferenceRewardUniversal)refGrade.Rewards.Items[1]).Amount = exp[slot];

			refGrade.Amount = target;

			quest.Amount = plus;
			quest.TargetAmount = target;

			Debug.LogFormat("Activate {0} amount {1}; target amount: {2}",
				quest.Reference.Id, plus, target);
				
			quest.SetState(QuestState.Started);

			quest.Init(payer);

			Send();
		}
	}
}
