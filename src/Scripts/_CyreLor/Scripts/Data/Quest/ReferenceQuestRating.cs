/*
 * Tracks the player's place in a top, chosen by topId, as quest progress, where lower numbers are
 * better. Check computes that place. It completes the quest itself when the grade's amount is at
 * least the place, without calling base.Check.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace CyreLor
{
	[Serializable]
	public class ReferenceQuestRating : ReferenceQuest
	{
		[SerializeField]
		private string topId = "tops.earnings";

		private DataTop dataTop;
		private DataTop DataTop
		{
			get
			{
				if (dataTop == null)
				{
					// Cached after the first successful lookup; a null result is looked up again
					// on the next access.
					dataTop = ReferenceType.Tops.GetData<DataTop>(topId);
				}
				return dataTop;
			}
		}

		public override void Init(IPayer payer)
		{
			base.Init(payer);
			// The change subscription is made only when the top exists, and no initial Check is
			// run here.
			if (DataTop != null)
			{
				DataTop.OnChangedItem += Check;
			}
		}

		public override string Name => CurrentGrade != null ? string.Format(base.Name.Translate(), CurrentGrade.Amount) : base.Name;

		public override string QuestType => "quest.rating";

		public ReferenceQuestRating(Dictionary<string, object> dictionary) : base(dictionary: dictionary) { }

		public override void Check()
		{
			if (DataTop.Entered)
			{
				// Place is zero-based, so place 0 becomes amount 1.
				Data.Amount = DataTop.Place + 1;
			}
			if (!DataTop.Entered || Data.Amount <= 0)
			{
				// Not being in the top, or a non-positive amount, is stored as 9999, which only a
				// grade amount that large can reach.
				Data.SetAmount(9999);
			}
			// Completion uses the reverse of a usual threshold: a grade amount of 10 with place 4,
			// amount 5, completes.
			if (Data.State == QuestState.Started && CurrentGrade != null && CurrentGrade.Amount >= Data.Amount)
			{
				Complete();
			}
		}

		public override Dictionary<string, object> Serialize()
		{
			Dictionary<string, object> dictionary = base.Serialize();
			dictionary["topId"] = topId;
			return dictionary;
		}

		public override void Deserealize(Dictionary<string, object> dictionary)
		{
			base.Deserealize(dictionary);
			topId = dictionary.Extract<string>("topId");
		}
	}
}
