/*
 * Shows one time-warp boost offer: icon, name, description, a reward price view, and a gem price
 * view inside the buy button. Initialize subscribes to the warp's change event and draws
 * everything through UpdateItem. Both price views are created on the first draw and updated in
 * place later. Pressing buy plays a sound and a scale tween; OnBuyClick then either sends the
 * purchase and the congratulation page or, when the gem price check fails, opens the gem shop.
 */
#region usings

using TMPro;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace CyreLor.UI
{
	public class ItemShopBoostMergeGames : UIBase, IUIItem
	{
		[SerializeField] private TextMeshProUGUI warpNameText = null;
		[SerializeField] private Image warpIcon = null;
		[SerializeField] [Space] private RectTransform itemRewardPricePlacer = null;

		[SerializeField] private TextMeshProUGUI descriptionText = null;

		[SerializeField] private Button buyButton = null;
		[SerializeField] private RectTransform itemGemPricePlacer = null;
		[SerializeField] [SoundMixerSelector(SoundMixer.UI)] private int soundOnBuyClick = 12;

		private long id = -1;
		private DataTimeWarp warp;
		private IPrice priceInfo;
		/// <summary>
		/// Both price views are created lazily by UpdatePriceView and reused on later refreshes.
		/// </summary>
		private IUIItem priceViewRewardItem;
		private IUIItem priceViewGemItem;

		public int ID
		{
			get => (int) id;
			set => id = value;
		}

		public UIItemType ItemType => UIItemType.ItemShopBoost;

		public void DestroySelf()
		{
			Destroy(gameObject);
		}

		public void Initialize(object[] parameters)
		{
			warp = parameters.Get<DataTimeWarp>();

			buyButton.onClick.AddListener(TweenBuyButton);

			warp.OnChangedItem += UpdateItem;
			UpdateItem(warp);
		}

		/// <summary>
		/// Parameterless overload used as the change-event handler; it redraws the stored warp.
		/// </summary>
		private void UpdateItem()
		{
			UpdateItem(warp);
		}

		/// <summary>
		/// button picks the prefab type: the boost-shop price view for the buy button, the
		/// get-boost view for the reward.
		/// </summary>
		private IUIItem CreatePriceView(IPrice _price, IPayer payer, RectTransform parent, bool button)
		{
			IUIItem result;
			if (button)
			{
				result = UIItemType.ItemPriceViewBoostShop.Create(parent, _price, payer);
			}
			else
			{
				result = UIItemType.ItemPriceViewGetBoost.Create(parent, _price, payer);
			}

			return result;
		}

		private void OnDestroy()
		{
			if (warp != null)
			{
				warp.OnChangedItem -= UpdateItem;
			}
		}

		public void UpdateItem(DataTimeWarp newWarp)
		{
			warp = newWarp;

			if (warp != null)
			{
				IPrice priceGem = warp.Reference.Price;
				IPrice priceReward = warp.Reference.Reward;

				Sprite sprite = ResourcesLoader.Load<Sprite>(warp.Reference.Icon);
				if (warpIcon != null && sprite != null)
				{
					warpIcon.sprite = sprite;
				}

				if (warpNameText != null)
				{
					warpNameText.text = warp.Reference.Name.Translate();
				}

				if (descriptionText != null)
				{
					descriptionText.text = warp.Reference.Description.Translate();
				}

				// A missing price only logs an error and leaves any earlier view unchanged.
				if (priceGem != null)
				{
					UpdatePriceView(priceGem, ref priceViewGemItem, itemGemPricePlacer, true);
				}
				else
				{
					Debug.LogError("Can not get gem price for" + warp.Id + "! Gem Price is Null");
				}

				if (priceReward != null)
				{
					UpdatePriceView(priceReward, ref priceViewRewardItem, itemRewardPricePlacer, false);
				}
				else
				{
					Debug.LogError("Can not get gold price for" + warp.Id + "! Reward Price is Null");
				}
			}
		}

		/// <summary>
		/// itemContainer is passed by ref so a newly created view is stored in the caller's field;
		/// an existing view is cast to ItemPriceView for updating.
		/// </summary>
		private void UpdatePriceView(IPrice newPrice, ref IUIItem itemContainer, RectTransform placer, bool button)
		{
			if (itemContainer == null)
			{
				itemContainer = CreatePriceView(newPrice, Payer, placer, button);
			}
			else
			{
				((ItemPriceView) itemContainer).UpdateItem(newPrice);
			}
		}

		private void TweenBuyButton()
		{
			// The sound plays right away, while the purchase logic waits for the tween's
			// completion callback.
			buyButton.transform.TweenScale(OnBuyClick, TweenMode.PingPong, 1);
			StaticType.Sounds.Instance<ISounds>().Play(soundOnBuyClick);
		}

		private void OnBuyClick()
		{
			// The payer check gates the purchase; the purchase itself is sent as an ItemShopBuy
			// message.
			if (warp.Reference.Price.Check(Payer))
			{
				StaticType.UI.Reaction(Message.ItemShopBuy, ReferenceType.TimeWarps, warp.ReferenceId);
				StaticType.UI.Reaction(Message.SetPage, Page.CongratulationBoost, warp.Reference.Reward, Page.BoostShop);
				UpdateItem(warp);
			}
			else
			{
				StaticType.UI.Reaction(Message.SetPage, Page.GemShop, Page.BoostShop);
			}
		}

		public void Move(int index)
		{
		}
	}
}
