/*
 * Defines the base for graded quests: each quest walks through levels held in its grades
 * collection, using the progress level and amount kept in its DataQuest. Check compares the amount
 * with the grade for the current level, and Complete either closes the quest or moves it on to the
 * next level. Serialize and Deserealize map the settings to and from a dictionary, and Deserealize
 * also gives every grade an id built from the quest's own id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	[Serializable]
	public abstract class ReferenceQuest : Reference
	{
		[SerializeField]
		private QuestSection section = QuestSection.Achievements;
		
		[SerializeField]
		private RequirementTimeResource requirement;

		[SerializeField]
		private ReferenceQuestGrades grades;

		public abstract string QuestType { get; }

		[SerializeField]
		private bool checkOnInit = true;
		public bool CheckOnInit => checkOnInit;

		[SerializeField]
		private bool lowerBetter;
		public bool LowerBetter => lowerBetter;

		public bool IsActive => Data.State == QuestState.Started;

		private ReferenceQuestGrade currentGrade;
		private int lastCurrentGrade = -1;
		public ReferenceQuestGrade CurrentGrade
		{
			get
			{
				// Looks up the grade stored under Data.Level. It returns null when there are no
				// grades, no data, or no grade for that level.
				if (currentGrade == null || lastCurrentGrade != Data.Level)
				{
					if (grades == null || grades.Items.Count == 0)
					{
						return null;
					}

					if (Data == null)
					{
						return null;
					}

					if (!grades.ItemsByLevel.TryGetValue(Data.Level, out currentGrade))
					{
						return null;
					}
				}
				return currentGrade;
			}
		}

		public ReferenceQuestGrade NextGrade
		{
			get
			{
				if (grades == null || grades.Items.Count == 0)
				{
					return null;
				}
				if (Data == null)
				{
					return null;
				}
				ReferenceQuestGrade referenceQuestGrade = null;
				// Uses the level after the current one; at the last defined level this returns
				// null.
				if (grades.ItemsByLevel.TryGetValue(Data.Level + 1, out referenceQuestGrade))
				{
					return referenceQuestGrade;
				}
				return null;
			}
		}

		[SerializeField]
		protected bool nextGradeOnComlete;

		public virtual void Check()
		{
			// For example, a grade Amount of 10 with Data.Amount 12 completes the quest, while 9
			// does not.
			if (Data.State == QuestState.Started && CurrentGrade != null && CurrentGrade.Amount <= Data.Amount)
			{
				Complete();
			}
		}

		public virtual void Complete()
		{
			Debug.LogFormat("COMPLETE!!");
			// When grades chain, the state goes to Completed and straight back to Started at the
			// next level, so Data.Send runs only once. For example, level 2 becomes level 3.
			Data.SetState(QuestState.Completed);
			if (nextGradeOnComlete)
			{
				Data.SetState(QuestState.Started);
				Data.Level += 1;
			}
			Data.Send();
		}

		public virtual void GetReward(IPayer payer)
		{
			// Pays the reward using the same threshold as Check, without changing the state, so
			// calling it twice pays twice.
			if (CurrentGrade != null && CurrentGrade.Amount <= Data.Amount)
			{
				CurrentGrade.Reward.Pay(payer);
			}
		}

		public QuestSection Section => section;

		public DataQuest Data => (DataQuest)base.Data;
		public ReferenceQuestGrades Grades => grades;

		public virtual void Init(IPayer payer)
		{
			// When the time-resource requirement is not met, it is refreshed and the progress
			// amount is reset to 0.
			if (!requirement.Check(payer))
			{
				requirement.Update(payer);
				Data.SetAmount(0);
			}
		}

		public ReferenceQuest() { }
		public ReferenceQuest(Dictionary<string, object> dictionary) : base(dictionary: dictionary) { }

		public override Dictionary<string, object> Serialize()
		{
			Dictionary<string, object> dictionary = base.Serialize();
			// The section is stored as an int and read back as a long before the cast. The key
			// names must stay in step with Deserealize.
			dictionary["section"] = (int)section;
			dictionary["requirement"] = requirement.Serialize();
			dictionary["grades"] = grades.Serialize();
			dictionary["questType"] = QuestType;
			dictionary["nextGradeOnComplete"] = nextGradeOnComlete;
			return dictionary;
		}

		public override void Deserealize(Dictionary<string, object> dictionary)
		{
			base.Deserealize(dictionary);
			nextGradeOnComlete = dictionary.Extract<bool>("nextGradeOnComplete");
			section = (QuestSection)dictionary.Extract<long>("section");
			// Existing instances are reused, so values set in the inspector are overwritten rather
			// than replaced.
			if (requirement == null)
			{
				requirement = new RequirementTimeResource(dictionary.Extract<Dictionary<string, object>>("requirement"));
			}
			else
			{
				requirement.Deserealize(dictionary.Extract<Dictionary<string, object>>("requirement"));
			}
			if (grades == null)
			{
				grades = new ReferenceQuestGrades();
			}
			grades.Deserealize(dictionary.Extract<Dictionary<string, object>>("grades"));
			// For example, quest id "quests.unit04" and grade level 2 give the grade id
			// "quests.unit04.grades.2".
			foreach (var grade in grades.Items)
			{
				(grade as ReferenceQuestGrade).Id = Id + ".grades." + (grade as ReferenceQuestGrade).Level;
				if ((grade as ReferenceQuestGrade).Name.IsNullOrEmpty())
				{
					(grade as ReferenceQuestGrade).Name = QuestType + ".description";
				}
			}
			// Falls back to the same "<questType>.description" key that is used for unnamed
			// grades.
			if (name.IsNullOrEmpty())
			{
				name = QuestType + ".description";
			}
		}
	}
}
