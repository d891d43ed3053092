/*
 * Shows a time-limited purchase offer. On show it looks up the purchase, displays its price and a
 * countdown that refreshes every second. The buy button plays a scale tween, then buys and closes
 * the window.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor
{
    public class WindowVIP : UI.Window
    {
        [SerializeField] private string purchaseId = "zalrarel.citygangs.offers.ironman";
        [SerializeField] private TextMeshProUGUI timeLeftText;
        [SerializeField] private Button buyButton;
        [SerializeField] private TextMeshProUGUI buttonCaption;

        private DataPurchase purchase;
        private Coroutine timeUpdate = null;

        override protected void Awake()
        {
            base.Awake();
            // The click only starts the tween; BuyButtonClick is passed as the tween's callback.
            buyButton.onClick.AddListener(TweenBuyButton);
        }

        override protected void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            purchase = ExtensionsBase.GetData<DataPurchase>(ReferenceType.Purchases, purchaseId);
            if (buttonCaption != null && purchase != null) { buttonCaption.text = purchase.FullPrice; }

            // Subscribed here and removed in AfterHide, so a hidden window stops reacting to
            // purchase changes.
            if (purchase != null) { purchase.OnChangedItem += UpdateTimer; }
            UpdateTimer();
        }

        private void UpdateTimer()
        {
            double sTime = 0;
            if (purchase != null)
            {
                sTime = purchase.SaleLeftTime(Payer);

                // Once the sale time reaches zero, no new coroutine starts, so the countdown stops
                // and the text keeps its last value.
                if (sTime > 0)
                {
                    timeLeftText.text = sTime.ToTime();
                    // Stopping the previous coroutine keeps a single countdown loop even when
                    // OnChangedItem also calls UpdateTimer.
                    if (timeUpdate != null) { StopCoroutine(timeUpdate); }
                    timeUpdate = StartCoroutine(OnTimeoutUpdate());
                }
            }
        }

        System.Collections.IEnumerator OnTimeoutUpdate()
        {
            yield return new WaitForSeconds(1);
            UpdateTimer();
        }

        void TweenBuyButton()
        {
            buyButton.transform.TweenScale(BuyButtonClick, TweenMode.PingPong);
        }

        void BuyButtonClick()
        {
            purchase.Buy();
            Close(-1);
        }

        override protected void AfterHide(params object[] parameters)
        {
            base.AfterHide(parameters);

            if (purchase != null) { purchase.OnChangedItem -= UpdateTimer; }
        }
    }
}
