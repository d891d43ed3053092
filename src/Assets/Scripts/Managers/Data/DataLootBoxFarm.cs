/*
 * Farm loot box data. Buy removes one box from the shared loot-box counter, but only for the
 * common box. It then draws a reward in two stages and raises an OpenBox UI event with the
 * resulting plant. Reward adds boxes to that shared counter instead of granting items directly,
 * and serialization adds nothing to the base data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CyreLor.FARM
{
	[Serializable]
	public class DataLootBoxFarm : DataLootBox
	{
		[SerializeField]
		private int                count;

		public int                 Count => count;
		public ReferenceLootBox    Reference => (ReferenceLootBox)base.Reference;

		public DataLootBoxFarm(string id, IReference reference)
			: base(id, reference) {}

		public DataLootBoxFarm(Dictionary<string, object> data)
			: base(data) {}

		public override void                     Deserealize(Dictionary<string, object> data)
		{
			base.Deserealize(data);
		}

		public override Dictionary<string, object>
		                                         Serialize()
		{
			Dictionary<string, object> result = base.Serialize();

			return result;
		}

		public override bool Buy(IPayer payer, bool ads = false, Action<bool> callback = null)
		{
			if (ReferenceId == "lootBox.common")
				ReferenceType.LootBox.GetDatas<DataLootBoxesFarm>().AddLootBoxes(-1);

			var random = Reference.Rewards.GetOne();
			// The first draw's ResourceId names another loot box. That box's own reward draw
			// supplies the plant id used below.
			random = ReferenceType.LootBox.GetData<DataLootBoxFarm>(random.ResourceId).Reference.Rewards.GetOne();

			var plant = ReferenceType.Plants.GetData<DataPlant>(random.ResourceId);

			StaticType.UI.Event(Message.OpenBox, plant, this);

			return true;
		}

		public override bool Reward(IPrice price, IPayer payer, long count = 1)
		{
			ReferenceType.LootBox.GetDatas<DataLootBoxesFarm>().AddLootBoxes(count);
			
			return true;
		}
	}
}
