/*
 * Shows one gem pack in the shop: the icon, sale and hot badges, the gem amount from the first
 * reward, and the full price string. All of these are read from the purchase's reference, which
 * Initialize caches. Initialize subscribes UpdateItem to the purchase's change event, and
 * OnDestroy removes it. The buy button tweens and then sends ItemShopBuy with the purchase's
 * reference id.
 */
#region usings

using TMPro;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace CyreLor.UI
{
	public class ItemShopGemMergeGames : UIBase, IUIItem
	{
		[SerializeField] private TextMeshProUGUI amountGemText = null;
		[SerializeField] private Image gemsIcon = null;
		[SerializeField] private RectTransform salePercentIcon = null;
		[SerializeField] private TextMeshProUGUI salePercentText = null;
		[SerializeField] private RectTransform hotIcon = null;
		[SerializeField] private TextMeshProUGUI hotIconText = null;
		[SerializeField] [Space] private TextMeshProUGUI packCostText = null;

		[SerializeField] private Button buyPackButton = null;

		private long id = -1;
		private DataPurchase purchase;
		/// <summary>
		/// Cached once in Initialize, so later change events redraw from this same reference.
		/// </summary>
		private ReferencePurchase refPurchase;
		private IUIItem priceView;

		public int ID
		{
			get => (int) id;
			set => id = value;
		}

		public UIItemType ItemType => UIItemType.ItemShopGem;

		public void DestroySelf()
		{
			Destroy(gameObject);
		}

		public void Initialize(object[] parameters)
		{
			purchase = parameters.Get<DataPurchase>();

			buyPackButton.onClick.AddListener(TweenBuyButton);

			purchase.OnChangedItem += UpdateItem;
			refPurchase = purchase.Reference;

			UpdateItem();
		}

		public void UpdateItem()
		{
			if (gemsIcon != null)
			{
				Sprite sprite = ResourcesLoader.Load<Sprite>(refPurchase.Icon);
				if (sprite != null)
				{
					gemsIcon.sprite = sprite;
				}
			}

			if (salePercentIcon != null)
			{
				// Badges show only when their text is non-empty; Hot is translated for display but
				// its raw value decides visibility.
				salePercentIcon.gameObject.SetActive(!refPurchase.Bonus.IsNullOrEmpty());
			}

			if (salePercentText != null)
			{
				salePercentText.text = refPurchase.Bonus;
			}

			if (hotIconText != null)
			{
				hotIconText.text = refPurchase.Hot.Translate();
			}

			if (hotIcon != null)
			{
				hotIcon.gameObject.SetActive(!refPurchase.Hot.IsNullOrEmpty());
			}

			if (amountGemText != null)
			{
				ReferenceRewardsUniversal rewards = refPurchase.Rewards;
				
				// Only the first reward's amount is shown, cast to ReferenceRewardUniversal; with
				// no rewards the text keeps its previous value.
				if (rewards.Items.Count > 0)
				{
					amountGemText.text = ((ReferenceRewardUniversal) rewards.Items[0]).Amount.ToString();
				}
			}

			if (packCostText != null)
			{
				packCostText.text = purchase.FullPrice;
			}
		}

		private IUIItem CreateRewardItem(IPrice _price, IPayer payer, RectTransform parent)
		{
			IUIItem result = UIItemType.ItemPriceView.Create(parent, _price, payer);
			return result;
		}

		private void OnDestroy()
		{
			if (purchase != null)
			{
				purchase.OnChangedItem -= UpdateItem;
			}
		}

		private void TweenBuyButton()
		{
			// The purchase request is sent from the tween's completion callback, not directly on
			// click.
			buyPackButton.transform.TweenScale(OnBuyClick, TweenMode.PingPong, 1);
		}

		private void OnBuyClick()
		{
			StaticType.UI.Reaction(Message.ItemShopBuy, ReferenceType.Purchases, purchase.ReferenceId);
		}

		public void Move(int index)
		{
		}
	}
}
