/*
 * Renders one shop offer card and handles its click. Initialize stores the page and the item data,
 * then InitShopItem builds the layout: icon sizes and positions, title and description text per
 * kind of offer (bonus, action, time warp or real-money purchase), price label, and colors keyed
 * by the price resource. For non-purchase offers it subscribes UpdateButton to the item's resource
 * so the button's interactable state follows EnoughMoney as the balance changes. OnClick reads
 * page and data, so Initialize must run before the first click; on the Shop page it buys the item,
 * on the Crops page it dispatches on the action id to loot box purchases.
 */
#region Using
using CyreLor.FARM;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEvent=UnityEngine.Events.UnityEvent;
#endregion
namespace CyreLor.UI.FARM {

	public class ItemShop: UIBase, IUIItemRect {

		[SerializeField]
		private Button button;
		[SerializeField]
		private TextMeshProUGUI text;
		[SerializeField]
		private TextMeshProUGUI price;
		[SerializeField]
		private TextMeshProUGUI value;

		[SerializeField]
		private Image background;
		[SerializeField]
		private Image frame;
		[SerializeField]
		private Image header;

		[SerializeField]
		private Image icon;
		[SerializeField]
		private Image cat;

		[SerializeField]
		private Image iconPrice;
		[SerializeField]
		private Image iconBoxesCount;
		[SerializeField]
		private Image automationIcon;
		[SerializeField]
		private Image shadowIcon;

		[SerializeField]
		private TextMeshProUGUI textCenter1;
		[SerializeField]
		private TextMeshProUGUI textCenter2;
		[SerializeField]
		private TextMeshProUGUI title;
		[SerializeField]
		private TextMeshProUGUI textBoxesCount;
		[SerializeField]
		private TextMeshProUGUI textBloxker;

		[SerializeField, SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)]
		private Int32 soundClick = -1;

		public Int32 ID { get; set; }
		public UIItemType ItemType => UIItemType.ItemShop;



		private IShopItemData data;
		private Page page = Page.Shop;


		private DataLootBoxesFarm lBoxes;
		/// <summary>
		/// Loaded on first access and then cached; the gold, seeds and gems properties below cache
		/// the same way.
		/// </summary>
		private DataLootBoxesFarm LBoxes => this.lBoxes ?? (this.lBoxes = ExtensionsBase.GetDatas<DataLootBoxesFarm>(ReferenceType.LootBox));

		private DataResource gold;
		private DataResource Gold => this.gold ?? (this.gold = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.gold"));
		private DataResource seeds;
		private DataResource Seeds => this.seeds ?? (this.seeds = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.seeds"));
		private DataResource gems;
		private DataResource Gems => this.gems ?? (this.gems = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.gems"));

		private RectTransform rect;
		/// <summary>
		/// Unity's overloaded null check on the cached component lets a destroyed RectTransform be
		/// looked up again.
		/// </summary>
		public RectTransform Rect => this.rect != null ? this.rect : (this.rect = this.gameObject.GetComponent<RectTransform>());

		public void DestroySelf() => Destroy(this.gameObject);



		protected override void Awake()
		{
			base.Awake();

			// Registered once per instance in Awake, so calling Initialize again does not stack
			// click handlers.
			this.button.onClick.AddListener(this.OnClick);
		}
		public void Initialize(params object[] parameters)
		{
			// page is set before InitShopItem because the free-header rule and OnClick both branch
			// on it.
			this.page = parameters.Get<Page>();
			this.data = parameters.Get<IShopItemData>();
			this.InitShopItem();
		}

		private void InitShopItem()
		{
			// The icon sprite is replaced only when the load returns a sprite; otherwise the
			// prefab's sprite stays.
			var component = this.ResourcesLoader.Load<Sprite>(this.data.Icon);
			if (component != null)
			{
				this.icon.overrideSprite = component;
			}
			var isPrice = true;
			var isUpdate = true;
			var isIconScale = true;
			// && binds tighter than ||, so this is true for any gem-priced item, or on the Crops
			// page for any action other than the single loot box.
			var isFree = this.data.Price.ResourceId == "resources.gems" || this.page == Page.Crops && this.data.Action.ReferenceId != "actions.lootBox.single";
			this.header.gameObject.SetActive(isFree);

			// The gem amount label is shown only for real-money purchases, which fill it further
			// down.
			this.value.gameObject.SetActive(this.data.IsPurchase);

			// Free-header cards use a 280x280 icon and shadow with the icon raised to y 25 and the
			// cat image hidden.
			if (isFree)
			{
				this.cat.gameObject.SetActive(false);
				this.icon.rectTransform.sizeDelta = new(280, 280);
				this.shadowIcon.rectTransform.sizeDelta = new(280, 280);

				this.icon.rectTransform.anchoredPosition = new(0, 25);
			}
			else
			{
				// The single loot box gets a 320x260 icon with the cat shown, and isIconScale is
				// cleared so the 320x320 resize in the else branch below leaves that height alone.
				if(this.data.IsAction && this.data.Action.Reference.Id.Contains("lootBox.single"))
				{
					this.icon.rectTransform.sizeDelta = new(320, 260);
					this.cat.gameObject.SetActive(true);
					isIconScale = false;
				}
				else
				{
					this.icon.rectTransform.sizeDelta = new(320, 380);
					this.cat.gameObject.SetActive(false);
				}
				this.shadowIcon.rectTransform.sizeDelta = new(320, 380);

				// Automation bonuses override the earlier sizes: icon and shadow both become
				// 280x280 at y 70, and only these cards show the shadow image.
				if(this.data.IsBonus && this.data.Bonus.ReferenceId.Contains("pBonus.automation."))
				{
					this.icon.rectTransform.anchoredPosition = new(0, 70);
					this.icon.rectTransform.sizeDelta = new(280, 280);
					this.shadowIcon.rectTransform.anchoredPosition = new(0, 70);
					this.shadowIcon.rectTransform.sizeDelta = new(280, 280);
				}
				else
				{
					this.icon.rectTransform.anchoredPosition = new(0, 55);
					if (isIconScale) this.icon.rectTransform.sizeDelta = new(320, 320);


					this.shadowIcon.rectTransform.anchoredPosition = new(0, 55);
					this.shadowIcon.rectTransform.sizeDelta = new(320, 320);
				}
			}


			// Every "name" in the key becomes "title", so a key like "shop.x.name" is looked up as
			// "shop.x.title"; descriptions use "text" the same way.
			this.title.SetText(this.data.Name.Replace("name", "title").Translate());
			// Time warps show "7" in red with the upper label at y 170; everything else shows "3"
			// in white at y 115.
			this.textCenter2.SetText(this.data.IsTimeWarp ? "7" : "3");
			this.textCenter1.rectTransform.anchoredPosition = new(-20, this.data.IsTimeWarp ? 170 : 115);
			this.textCenter1.color = this.textCenter2.color = this.data.IsTimeWarp ? Color.red : Color.white;
			this.textCenter1.gameObject.SetActive(this.data.IsTimeWarp && this.data.TimeWarp.ReferenceId.Equals("timeWarps.7days") ||
				this.data.IsBonus && this.data.Bonus.ReferenceId.Equals("pBonus.profits.permanent"));
			this.shadowIcon.gameObject.SetActive(this.data.IsBonus && this.data.Bonus.ReferenceId.Contains("pBonus.automation."));

			if (this.data.IsBonus)
			{
				this.automationIcon.gameObject.SetActive(false);
				// The button is shown only when the player's grade level is exactly one above the
				// bonus grade; e.g. level 3 with bonus grade 2 shows it, and any other level shows
				// the blocker text instead.
				var isBlocked = this.data.Grade.Level == this.data.Bonus.Grade + 1;
				this.button.gameObject.SetActive(isBlocked);
				this.textBloxker.gameObject.SetActive(!isBlocked);
				if (this.data.Bonus.ReferenceId.Contains("pBonus.automation."))
				{
					this.automationIcon.gameObject.SetActive(true);
					// The shadow sprite path is the icon path with "icon" replaced by "shadow".
					this.shadowIcon.overrideSprite = this.ResourcesLoader.Load<Sprite>(this.data.Icon.Replace("icon", "shadow"));
				}

				// Slot-attached bonuses pass the plant's translated name as the first format
				// argument.
				if (this.data.Bonus.Reference.SlotAttachment)
				{
					if (this.data.Bonus.ReferenceId.Contains("slot.profits."))
					{
						// The count gets an "X" suffix, so 2 is shown as "2X".
						this.text.SetText(string.Format(this.data.Name.Replace("name", "text").Translate(), this.data.Plant.Reference.Name.Translate(), this.data.Grade.Settings[SettingName.Count].current + "X"));
					}
					else if (this.data.Bonus.ReferenceId.Contains("slot.discount."))
					{
						// The count is multiplied by 100 for display, so 0.25 becomes 25.
						this.text.SetText(string.Format(this.data.Name.Replace("name", "text").Translate(), this.data.Plant.Reference.Name.Translate(), this.data.Grade.Settings[SettingName.Count].current * 100));
					}
					else if (this.data.Bonus.ReferenceId.Contains("slot.delivery."))
					{
						this.text.SetText(string.Format(this.data.Name.Replace("name", "text").Translate(), this.data.Plant.Reference.Name.Translate(), this.data.Grade.Settings[SettingName.Count].current));
					}
					else
					{
						this.text.SetText(string.Format(this.data.Name.Replace("name", "text").Translate(), this.data.Plant.Reference.Name.Translate()));
					}
				}
				else
				{
					switch (this.data.Bonus.ReferenceId)
					{
						case "pBonus.seeds.profits":
							// The cast truncates the count, so 2.7 is passed as 2 to the
							// inclination helper.
							this.text.SetText(string.Format(this.data.Name.Replace("name", "text").Translate(), ((Int32)this.data.Grade.Settings[SettingName.Count].current).GetLocatizedInclination("count", true)));
							break;
						case "pBonus.seeds":
							this.text.SetText(string.Format(this.data.Name.Replace("name", "text").Translate(), this.data.Grade.Settings[SettingName.Count].current));
							break;
						case "pBonus.seeds.percent":
							this.text.SetText(string.Format(this.data.Name.Replace("name", "text").Translate(), this.data.Grade.Settings[SettingName.Count].current));
							break;
						case "pBonus.profits.permanent":
							// The permanent profits text takes two arguments: the count setting,
							// then the mass setting.
							this.text.SetText(string.Format(this.data.Name.Replace("name", "text").Translate(), this.data.Grade.Settings[SettingName.Count].current, this.data.Grade.Settings[SettingName.Mass].current));
							break;
						default:
							this.text.SetText(this.data.Name.Replace("name", "text").Translate());
							break;
					}
				}
			}
			else if (this.data.IsAction)
			{
				switch (this.data.Action.ReferenceId)
				{
					case "actions.lootBox.common":
						// Common loot boxes show how many boxes the reward grants.
						this.textBoxesCount.SetText(this.data.Action.Reference.Reward.Amount.ToString());
						this.iconBoxesCount.gameObject.SetActive(true);
						break;
					case "actions.lootBox.free":
						// Free loot boxes show the number of boxes owned rather than a reward
						// amount.
						this.textBoxesCount.SetText(ExtensionsBase.GetDatas<DataLootBoxesFarm>(ReferenceType.LootBox).Owned.ToString());
						this.iconBoxesCount.gameObject.SetActive(true);

						// The button is forced on and the price shows the translated free label.
						// Clearing isPrice and isUpdate skips the price block and the EnoughMoney
						// check below, but the resource subscription is still added.
						this.button.interactable = true;
						this.price.SetText("stuff_free".Translate());
						this.price.rectTransform.anchoredPosition = new(0, 5);
						this.iconPrice.gameObject.SetActive(false);

						isPrice = false;
						isUpdate = false;
						break;
					default:
						this.iconBoxesCount.gameObject.SetActive(false);
						break;
				}
				this.text.SetText(this.data.Name.Replace("name", "text").Translate());
			}
			else if (this.data.IsTimeWarp)
			{
				var component2 = this.data.TimeWarp.ReferenceId;
				// The reward is cast to ReferenceRewardEarning, which throws if the time warp's
				// reward is another type; its seconds are formatted as a time string.
				this.text.SetText(string.Format(this.data.Name.Replace("name", "text").Translate(), ((ReferenceRewardEarning)this.data.TimeWarp.Reference.Reward).Seconds.GetTimeString(1, false, false, false, false, false, true)));
			}
			else if (this.data.IsPurchase)
			{
				this.text.SetText(this.data.Name.Replace("name", "text").Translate());
				// Only the first reward item is read, cast to ReferenceRewardUniversal, for the
				// gem amount.
				this.value.SetText(string.Format("stuff_gems".Translate(), ((ReferenceRewardUniversal)this.data.Purchase.Reference.Rewards.Items[0]).Amount));

				this.price.SetText(this.data.Purchase.FullPrice);
				// Resets the price label's x to 0 and keeps its y.
				this.price.rectTransform.anchoredPosition = new(0, this.price.rectTransform.anchoredPosition.y);
				this.iconPrice.gameObject.SetActive(false);

				// Purchases set their colors here because the return below skips the price block,
				// the resource subscription and the color assignment at the end of the method.
				this.button.interactable = true;
				this.background.color = this.GetColor(this.data.Price.ResourceId, false, false);
				this.frame.color = this.GetColor(this.data.Price.ResourceId, true, false);
				this.header.color = this.GetColor(this.data.Price.ResourceId, false, true);

				isUpdate = false;
				return;
			}

			if (isPrice)
			{
				// The amount comes from the Payer passed to GetAmount, then gets farm number
				// formatting.
				this.price.SetText(this.data.Price.GetAmount(this.Payer).ToFormatNumberFarm());
				this.iconPrice.overrideSprite = this.ResourcesLoader.Load<Sprite>(this.data.Price.Icon);
			}

			if (!this.data.IsPurchase)
			{
				if (isUpdate) this.button.interactable = this.data.EnoughMoney;
				
				// Removing before adding keeps a single subscription when Initialize runs more
				// than once on the same card.
				this.data.Resource.OnChangedItem -= this.UpdateButton;
				this.data.Resource.OnChangedItem += this.UpdateButton;
			}

			this.background.color = this.GetColor(this.data.Price.ResourceId, false, false);
			this.frame.color = this.GetColor(this.data.Price.ResourceId, true, false);
			this.header.color = this.GetColor(this.data.Price.ResourceId, false, true);
		}
		private void UpdateButton()
		{
			// Unity's equality reports a destroyed object as null; a destroyed card then
			// unsubscribes itself instead of touching its button.
			if (this == null)
			{
				this.data.Resource.OnChangedItem -= this.UpdateButton;
				return;
			}
			this.button.interactable = this.data.EnoughMoney;
		}
		/// <summary>
		/// frame is checked before header, so passing both true returns the frame color. Any id not
		/// listed returns white.
		/// </summary>
		private Color GetColor(String id, Boolean frame = false, Boolean header = false)
		{
			switch (id)
			{
				case "resources.gold":
					if (frame)
					{
						return new(1, 0.8156863f, 0.4862745f, 1);
					}
					else if (header)
					{
						return new(0.7058824f, 0.49411765f, 0.11764706f, 1);
					}
					else
					{
						return new(1, 0.69803923f, 0.16470589f, 1);
					}
				case "resources.seeds":
					if (frame)
					{
						return new(0.5176471f, 0.8509804f, 0.6313726f, 1);
					}
					else if (header)
					{
						return new(0.13725491f, 0.4862745f, 0.25882354f, 1);
					}
					else
					{
						return new(0.2f, 0.6901961f, 0.3647059f, 1);
					}
				case "resources.gems":
					if (frame)
					{
						return new(0.45882353f, 0.7764706f, 1, 1);
					}
					else if (header)
					{
						return new(0, 0.30980393f, 0.5294118f, 1);
					}
					else
					{
						return new(0, 0.4392157f, 0.7490196f, 1);
					}
				case "resources.money":
					if (frame)
					{
						return new(0.5529412f, 0.89411765f, 1, 1);
					}
					else if (header)
					{
						return new(0, 0.4745098f, 0.627451f, 1);
					}
					else
					{
						return new(0, 0.67058825f, 0.8901961f, 1);
					}
				default:
					return Color.white;
			}
		}

		private void UpdateUI()
		{
			this.textBoxesCount.SetText(ExtensionsBase.GetDatas<DataLootBoxesFarm>(ReferenceType.LootBox).Owned.ToString());
			this.button.interactable = ExtensionsBase.GetDatas<DataLootBoxesFarm>(ReferenceType.LootBox).Owned > 0;
		}

		public void Move(Int32 index)
		{

		}

		private void OnClick()
		{
			switch (this.page)
			{
				case Page.Shop:
					// On the Shop page every offer is bought the same way, through the item data
					// with the Payer.
					this.data.Buy(this.Payer);
					break;
				case Page.Crops:
					switch (this.data.Action.ReferenceId)
					{
						// The free action does not call data.Buy; it only buys a common loot box.
						case "actions.lootBox.free":
							ExtensionsBase.GetData<DataLootBoxFarm>(ReferenceType.LootBox, "lootBox.common").Buy(this.Payer);

							break;
						case "actions.lootBox.single":
							// Buys the action with the extra flag set, buys a common box, and
							// records one bought with false. It then copies the loot boxes'
							// CurrentPrice into the action's price, so the next click charges the
							// updated amount.
							this.data.Buy(this.Payer, true);
							ExtensionsBase.GetData<DataLootBoxFarm>(ReferenceType.LootBox, "lootBox.common").Buy(this.Payer);
							this.LBoxes.OneBought(false);

							this.data.Action.Reference.Price.Amount = this.LBoxes.CurrentPrice;
							break;
						case "actions.lootBox.common":
							this.data.Buy(this.Payer, true);

							break;
						case "actions.lootBox.golden":
							this.data.Buy(this.Payer, true);
							ExtensionsBase.GetData<DataLootBoxFarm>(ReferenceType.LootBox, "lootBox.golden").Buy(this.Payer);
							// Golden boxes are recorded with true, unlike the single box above.
							this.LBoxes.OneBought(true);
							break;
						default:
							break;
					}
					break;
				default:
					break;
			}

			// The click sound plays after every branch, including pages and actions that buy
			// nothing.
			this.Sounds.Play(this.soundClick);
		}
	}
}
