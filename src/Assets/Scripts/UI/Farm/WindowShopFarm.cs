/*
 * Runs a farm shop window that shows one tab of offers at a time, chosen by a toggle. UpdateUI
 * picks a builder from the current tab's resource key, the builder gathers offer data, and
 * UpdateItems reuses, creates or destroys that tab's item views to match. Init must run before
 * AfterShow, because it allocates the per-tab view lists and subscribes the rebuild to bonus and
 * purchase changes. The tab toggles stay hidden until the tutorial passes a step.
 */
using System.Collections.Generic;

namespace CyreLor.UI.FARM
{
	using UnityEngine;
	using System.Linq;
	using UnityEngine.UI;
	using CyreLor.FARM;

	public class WindowShopFarm: WindowFarm
	{
		[SerializeField] private List<RectTransform> itemsParent = new List<RectTransform>();
		[SerializeField] private List<Toggle> toggles = new List<Toggle>();
		[SerializeField] private Button btnClose = null;
		[SerializeField] private RectTransform togglesRect = null;
		
		/// <summary>
		/// Holds one key per tab, indexed like toggles and itemsParent. A key that UpdateUI does
		/// not list leaves that tab's views unchanged.
		/// </summary>
		[SerializeField] private List<string> resources = new List<string>();

		private ISoundSettings sss;
		/// <summary>
		/// Keeps one pool of item views per toggle, so switching tabs reuses views instead of
		/// rebuilding them.
		/// </summary>
		private List<IUIItemRect>[] items = null;
		private DataBonusesFarm bonuses = null;
		
		private ISoundSettings SSS
		{
			get
			{
				if (sss == null) sss = GetComponent<SoundSettingsSimple>();
				return sss;
			}
		}
		/// <summary>
		/// Matches AfterShow's reversed mapping, where parameter 0 selects tab 4.
		/// </summary>
		private int currentTab = 4;
		
		protected override void Init()
		{
			if (!Application.isPlaying) return;
			
			base.Init();
			
			items = new List<IUIItemRect>[toggles.Count];
			for (int i = 0; i < toggles.Count; i++)
			{
				items[i] = new List<IUIItemRect>();
			}
			
			for (int i = 0; i < toggles.Count; i++)
			{
				// Copying i into tab gives each listener its own index. Only switching on reacts,
				// so the toggle turning off in the same switch triggers no rebuild.
				int tab = i; toggles[i].onValueChanged.AddListener(on => { if (on) { currentTab = tab; UpdateUI(); } });
			}

			btnClose.onClick.AddListener(() => StaticType.UI.Reaction(Message.RequestPage, Page.Base));

			bonuses = ReferenceType.PermatentBonuses.GetDatas<DataBonusesFarm>();
			bonuses.OnChangedCollection += UpdateUI;
			
			var purchases = ReferenceType.Purchases.GetDatas<DataPurchases>();
			purchases.OnChangedCollection += UpdateUI;

			togglesRect.gameObject.SetActive(Farm.Tutorial.Step > 9);
		}

		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);
			// Tabs count backwards: parameter 0 gives tab 4 and parameter 4 gives tab 0. Setting
			// isOn fires the listener only when the value changes, so currentTab and UpdateUI are
			// also set here for a tab that is already on.
			toggles[4 - Int(parameters)].isOn = true;
			currentTab = 4 - Int(parameters);
			
			UpdateUI();
		}

		private void UpdateUI()
		{
			switch (resources[currentTab])
			{
				case "resources.gold":
				case "resources.seeds":
					BuildBonusesList(resources[currentTab]);
					break;
				case "resources.gems":
					BuildGemsList();
					break;
				case "home":
					BuildQuickList();
					break;
				case "money":
					BuildMoneyList();
					break;
			}
		}
		public override void Reaction(Message message, params object[] parameters)
		{
			base.Reaction(message, parameters);
			
			if (message == Message.TutorialStepComplete)
			{
				togglesRect.gameObject.SetActive(Farm.Tutorial.Step > 8);
			}
		}

		private void OnPurchaseBought()
		{
		}

		/// <summary>
		/// построение предложений за деньги
		/// </summary>
		private List<IShopItemData> BuildMoneyList(bool showIt=true)
		{
			var prisedItems = new List<IShopItemData>();
			var datas = ReferenceType.Purchases.GetDatas<DataPurchases>();
			for (int i = 0; i < datas.Items.Count; i++)
			{
				prisedItems.Add(new ShopItemData((DataPurchase)datas.Items[i]));
			}

			if (showIt) UpdateItems(prisedItems);
			return prisedItems;
		}

		private void BuildQuickList()
		{
			var prisedItems = new List<IShopItemData>();
			
			// First throws if the bonus list has no offer for that resource.
			prisedItems.Add(bonuses.ShopList.First(x => x.ResourceID == "resources.gold"));
			prisedItems.Add(bonuses.ShopList.First(x => x.ResourceID == "resources.seeds"));
			// Passing false builds the full lists without drawing them, then picks one entry from
			// each by the farm's priority index.
			prisedItems.Add(BuildGemsList(false)[Farm.PurchaseGemsWithPriority]);
			prisedItems.Add(BuildMoneyList(false)[Farm.PurchaseWithPriority]);
			
			UpdateItems(prisedItems);
		}
		/// <summary>
		/// построение предложений за гемы
		/// подготовка данных о предметах
		/// </summary>
		private List<IShopItemData> BuildGemsList(bool showIt=true)
		{
			var rewards = ReferenceType.Rewards.GetRefs<ReferenceRewardsUniversal>();
			ReferenceRewardUniversal rewardData = null;
			var prisedItems = new List<IShopItemData>();

			for (int i = 0; i < rewards.Items.Count; i++)
			{
				rewardData = (ReferenceRewardUniversal)rewards.Items[i];
				switch (rewardData.ResourceType)
				{
					case ReferenceType.PermatentBonuses:
						var bonus = ReferenceType.PermatentBonuses.GetData<DataBonusFarm>(rewardData.ResourceId);
						prisedItems.Add(new ShopItemData(bonus, bonus.NextGrade));
						break;
					case ReferenceType.Actions:
						var action = ReferenceType.Actions.GetData<DataAction>(rewardData.ResourceId);
						prisedItems.Add(new ShopItemData(action));
						break;
					case ReferenceType.TimeWarps:
						var warp = ReferenceType.TimeWarps.GetData<DataTimeWarp>(rewardData.ResourceId);
						prisedItems.Add(new ShopItemData(warp));
						break;
				}
			}
			
			// The common loot box is appended last, and only once all slots are open.
			if (Farm.AllSlotsOpened)
			{
				prisedItems.Add(new ShopItemData(ReferenceType.Actions.GetData<DataAction>("actions.lootBox.common")));
			}

			if (showIt) UpdateItems(prisedItems);
			return prisedItems;
		}

		private void BuildBonusesList(string type)
		{
			var prisedItems = bonuses.ShopList;
			prisedItems = prisedItems.Where(x => x.ResourceID == type).ToList();
			UpdateItems(prisedItems);
		}

		/// <summary>
		/// апдейт итемов
		/// </summary>
		private void UpdateItems(List<IShopItemData> data)
		{
			var itemsTemp = items[currentTab];
			// Caps the shown offers at the reference count: with a cap of 6 and 8 offers, only 6
			// views are filled.
			var count = Mathf.Min(bonuses.Reference.ShopItemsCount, data.Count);
			IUIItemRect item = null;

			
			for (int i = 0; i < count; i++)
			{
				// Existing views are reinitialized with new data. Missing ones are created under
				// the tab's own parent and named by their index.
				if (i < itemsTemp.Count)
				{
					item = itemsTemp[i];
					item.Initialize(data[i], Page.Shop);
				}
				else
				{
					item = (IUIItemRect) UIItemType.ItemShop.Create(itemsParent[currentTab], data[i], Page.Shop);
					item.Rect.gameObject.name = "Item_" + i;
					itemsTemp.Add(item);
				} 
			}
			
			// Surplus views are destroyed, then dropped from the pool. For example, with 5 views
			// and a count of 3, views 3 and 4 go and RemoveRange(3, 2) runs.
			for (int i = count; i < itemsTemp.Count; i++)
			{
				itemsTemp[i].DestroySelf();
			}
			if (itemsTemp.Count > count) itemsTemp.RemoveRange(count, itemsTemp.Count - count);
		}
    }
}
