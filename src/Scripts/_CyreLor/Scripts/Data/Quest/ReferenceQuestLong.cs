/*
 * Tracks a quest by copying the value of a stored long, chosen by longId, into the quest amount.
 * Init subscribes Check to that value's changes and runs it once, so the amount is current before
 * base initialisation.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace CyreLor
{
	[Serializable]
	public class ReferenceQuestLong : ReferenceQuest
	{
		[SerializeField]
		private string longId = "";

		private DataLong dataLong;
		private DataLong DataLong
		{
			get
			{
				// Looked up on first use and cached, so a longId changed afterwards does not
				// switch the cached data.
				if (dataLong == null)
				{
					dataLong = ReferenceType.Longs.GetData<DataLong>(longId);
				}
				return dataLong;
			}
		}
		public override string QuestType => "quest.long";

		public override void Init(IPayer payer)
		{
			DataLong.OnChangedItem += Check;
			Check();
			base.Init(payer);
		}

		public override void Check()
		{
			// Sets rather than adds, so the amount mirrors the stored value even if that value
			// goes down.
			Data.SetAmount(DataLong.Value);
			base.Check();
		}
		public ReferenceQuestLong() { }
		public ReferenceQuestLong(Dictionary<string, object> dictionary) : base(dictionary: dictionary) { }

		public override Dictionary<string, object> Serialize()
		{
			Dictionary<string, object> dictionary = base.Serialize();
			dictionary["longId"] = longId;
			return dictionary;
		}

		public override void Deserealize(Dictionary<string, object> dictionary)
		{
			base.Deserealize(dictionary);
			longId = dictionary.Extract<string>("longId");
		}
	}
}
