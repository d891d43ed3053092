/*
 * Sells one purchase from a window. On show it looks up the DataPurchase by purchaseId and writes
 * its FullPrice on the button caption. Pressing buy plays a scale tween, then calls Buy and closes
 * the window. purchase is set only in AfterShow, so the buy handler depends on the window having
 * been shown first.
 */
using CyreLor.UI;
using ATTRIBUTES = CyreLor.ATTRIBUTES;

namespace CyreLor
{
	using TMPro;
	using UnityEngine;
	using UnityEngine.UI;

	public class WindowGetADSFreeMergeGame : Window
	{
		[SerializeField] [ATTRIBUTES.ReferenceSelector(ReferenceType.Purchases)]
		private string purchaseId = "zalrarel.mergeship.purchases.adsremove";
		[SerializeField] private Button buyButton;
		[SerializeField] private TextMeshProUGUI buttonCaption;

		private DataPurchase purchase;

		protected override void Awake()
		{
			base.Awake();
			buyButton.onClick.AddListener(TweenBuyButton);
		}

		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);
			purchase = GetData<DataPurchase>(ReferenceType.Purchases,purchaseId);
			if (buttonCaption != null)
			{
				buttonCaption.text = purchase.FullPrice;
			}
		}

		private void TweenBuyButton()
		{
			 buyButton.transform.TweenScale(buyButtonClick);
		}

		private void buyButtonClick()
		{
			purchase.Buy();
			Close();
		}


		protected override void AfterHide(params object[] parameters)
		{
			base.AfterHide(parameters);
		}
	}
}
