/*
 * Counts the loot boxes owned and bought and prices the next single box, which triples with each
 * non-golden purchase and is written into the single-box action's price. Box counts, the boxes
 * resource and the price are updated together, then saved with Send.
 */
using System;
using System.Collections.Generic;

namespace CyreLor.FARM
{
	[Serializable]
	public class DataLootBoxesFarm : DataLootBoxes
	{
		long owned;
		long bought;
		DataResource rBoxes;

		public new ReferenceLootBoxesFarm Reference { get => (ReferenceLootBoxesFarm)base.Reference; }
		public long Owned { get => owned; }
		public long Bought { get => bought; }

		DataResource RBoxes { get => rBoxes ?? (rBoxes = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.boxes")); }
		/// <summary>
		/// Example: a StartPrice of 100 with 2 bought gives 100 · 3² = 900.
		/// </summary>
		public double CurrentPrice { get => Reference.StartPrice * (Math.Pow(3, bought)); }
		protected override ReferenceType ReferenceType => ReferenceType.LootBox;

		protected override Data Create(Dictionary<string, object> dictionary) => new DataLootBoxFarm(dictionary);
		/// <summary>
		/// New items are keyed by the current item count as a string.
		/// </summary>
		protected override Data Create(IReference reference) => new DataLootBoxFarm(Items.Count.ToString(), reference);

		#region Extraction and serialization
		protected override void Extract(Dictionary<string, object> fullData)
		{
			owned = ExtensionsBase.Extract<long>(fullData, "owned");
			bought = ExtensionsBase.Extract<long>(fullData, "bought");

			base.Extract(fullData);
		}
		public override Dictionary<string, object> Serialize()
		{
			var answer = base.Serialize();

			answer["owned"] = owned;
			answer["bought"] = bought;

			return answer;
		}
		#endregion Extraction and serialization

		protected override void Init()
		{
			base.Init();

			// The price comes from the collection found through GetDatas, so after load it
			// reflects the restored bought count.
			ExtensionsBase.GetData<DataAction>(ReferenceType.Actions, "actions.lootBox.single").Reference.Price.Amount = ExtensionsBase.GetDatas<DataLootBoxesFarm>(ReferenceType.LootBox).CurrentPrice;
		}
		public void OneBought(bool golden = false)
		{
			// Golden purchases add a box but leave the price unchanged.
			if (!golden)
			{
				bought++;
				ExtensionsBase.GetData<DataAction>(ReferenceType.Actions, "actions.lootBox.single").Reference.Price.Amount = CurrentPrice; // before Send: the items shown follow the new price
			}
			RBoxes.Increment(1);
			Send();
		}
		public void AddLootBoxes(long count)
		{
			owned += count;
			// owned changes by any count, but the boxes resource only by a positive one.
			if (count > 0)
				RBoxes.Increment(count);
			ExtensionsBase.Reaction(StaticType.UI, Message.BoxReceived);
			Send();
		}
	}
}
