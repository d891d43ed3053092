/*
 * Profile collection that handles Merge Ship purchases and rank-ups. On Init it subscribes to the
 * UI and the rank system. ItemShopBuy is routed to Buy by reference type, and each RankUp queues a
 * LevelUp page with the new rank. Its ReferenceType is None, and Description always reads empty
 * and ignores writes.
 */
namespace CyreLor
{
	/// <summary>
	/// Merge Ship, как DataFarm у фермы: покупки из магазинов (Message.ItemShopBuy) и новый ранг (Message.RankUp).
	/// Отправители уже проверили цену и свободный слот.
	/// </summary>
	public class DataMergeShip : DataCollection, ISubscriber
	{
		protected override ReferenceType ReferenceType => ReferenceType.None;

		public string Description { get => ""; set { } }

		protected override void Init()
		{
			base.Init();
			ExtensionsBase.AddSubscriber(StaticType.UI, this);
			ExtensionsBase.AddSubscriber(StaticType.RankSystem, this);
		}

		public void Reaction(Message message, params object[] parameters)
		{
			switch (message)
			{
				case Message.ItemShopBuy:
					Buy(parameters.Get<ReferenceType>(0), parameters.Get<string>(0), parameters.Get<bool>(0));
					break;
				case Message.RankUp:
					ExtensionsBase.Instance<IEventsQueue>(StaticType.EventsQueue).AddToQueue(StaticType.UI, Message.RequestPage, false, Page.LevelUp, parameters.Get<IRank>(0));
					break;
			}
		}

		private void Buy(ReferenceType type, string id, bool fastBuy)
		{
			var payer = ExtensionsBase.Instance<IPayer>(StaticType.ProfileCommon);
			// Reference types without a case below are ignored.
			switch (type)
			{
				case ReferenceType.Units:
					// The free slot is fetched before the purchase, and on success it is also the
					// slot passed to the free-upgrade page.
					var slot = ExtensionsBase.GetDatas<DataSlots>(ReferenceType.Slots).GetFree();
					var unit = ExtensionsBase.GetData<DataUnitMerge>(type, id);
					// Купленный юнит можно улучшить за рекламу или кристаллы, когда прошло время его рекламной цены
					if (unit.Buy(payer, slot, fastBuy) && !fastBuy && unit.Reference.AdsPriceLevelUp.Check(payer))
						ExtensionsBase.Instance<IEventsQueue>(StaticType.EventsQueue).AddToQueue(StaticType.UI, Message.RequestPage, true, Page.UnitFreeUpgrade, slot);
					break;
				case ReferenceType.PermatentBonuses:
					ExtensionsBase.GetData<DataPermanentBonus>(type, id).Buy(payer);
					break;
				case ReferenceType.TimeWarps:
					ExtensionsBase.GetData<DataTimeWarp>(type, id).Buy(payer);
					break;
				case ReferenceType.Purchases:
					// Purchases are bought without the payer, unlike the other types.
					ExtensionsBase.GetData<DataPurchase>(type, id).Buy();
					break;
			}
		}
	}
}
