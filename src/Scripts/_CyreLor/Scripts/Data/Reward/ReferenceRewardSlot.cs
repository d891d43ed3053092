/*
 * Reward that changes the payer's slot count by the price amount. Do adds it and Return takes the
 * same amount away.
 */
using System;
using System.Collections.Generic;

namespace CyreLor
{
	[Serializable]
	public class ReferenceRewardSlot : ReferencePrice
	{
		public override string Icon => base.Icon;
		
		public override string PriceType => "reward.slot";

		public override void Do(IPayer payer, Action<bool> callback = null, long count = 1)
		{
			// Ignores count and callback: the amount is truncated to a whole number and applied
			// once.
			payer.GetDatas<DataSlots>(ReferenceType.Slots).IncrementSlots((long)GetAmount(payer));
		}

		public override void Return(IPayer payer)
		{
			// Subtracts the same truncated amount that Do added, so Do followed by Return leaves
			// the slot count unchanged.
			payer.GetDatas<DataSlots>(ReferenceType.Slots).IncrementSlots(-(long)GetAmount(payer));
		}

		public ReferenceRewardSlot() { }
		public ReferenceRewardSlot(Dictionary<string, object> dictionary) : base(dictionary: dictionary) { }
	}
}
