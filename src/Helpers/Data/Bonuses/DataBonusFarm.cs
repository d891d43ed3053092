/*
 * Tracks a permanent farm bonus whose grade is bought by paying the next grade's price, then sends
 * the new state; buying a delivery-slot bonus also adds seeds to the matching slot.
 */
using System;
using System.Collections.Generic;

namespace CyreLor.FARM
{
	public class DataBonusFarm : DataPermanentBonus
	{
		public new ReferenceBonusFarm Reference
		{
			get
			{
				return (ReferenceBonusFarm) base.Reference;
			}
		}

		public DataBonusFarm(string id, IReference reference) : base(id, reference) {}

		public DataBonusFarm(Dictionary<string, object> data) : base(data) {}

		public override void Deserealize(Dictionary<string, object> data)
		{
			base.Deserealize(data);
		}

		public override Dictionary<string, object> Serialize()
		{
			return base.Serialize();
		}

		public override void Reset()
		{
			Grade = 0;
			Send();
		}

		/// <summary>
		/// Returns false, leaving Grade unchanged, when no next grade exists or payment fails.
		/// </summary>
		public bool Buy(IPayer payer)
		{
			if(NextGrade == null || !NextGrade.Price.Pay(payer))
			{
				return false;
			}

			Grade++;

			// Grade was already raised, so CurrentGrade's Count is the newly bought grade's seed
			// amount.
			if(Reference.Id.Contains("slot.delivery"))
			{
				(ExtensionsBase.GetData<DataSlotFarm>(ReferenceType.Slots, "slot." + Reference.SlotGroup)).AddSeeds((long) CurrentGrade.Settings[SettingName.Count].current, payer, true);
			}

			Send();
			
			return true;
		}
	}
}
