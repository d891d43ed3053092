/*
 * Reward that changes the payer's spawn count by the price amount. Do adds it and Return subtracts
 * it, the same way slot rewards change slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	[Serializable]
	public class ReferenceRewardSpawn: ReferencePrice
	{
		public override string PriceType => "reward.spawn";

		public override void Do(IPayer payer, Action<bool> callback = null, long count = 1)
		{
			// Count and callback are not used; the amount is truncated to a long and added once.
			payer.GetDatas<DataSlots>(ReferenceType.Slots).IncrementSpawns((long)GetAmount(payer));
		}

		public override void Return(IPayer payer)
		{
			// Every Return writes an error-level log naming this reward's Id before the spawns are
			// taken back.
			Debug.LogError(Id + " Return!");
			payer.GetDatas<DataSlots>(ReferenceType.Slots).IncrementSpawns(-(long)GetAmount(payer));
		}
		public ReferenceRewardSpawn() { }
		public ReferenceRewardSpawn(Dictionary<string, object> dictionary) : base(dictionary: dictionary) { }
	}
}
