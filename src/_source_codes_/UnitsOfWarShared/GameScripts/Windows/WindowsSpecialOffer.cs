/*
 * Presents a timed special offer. AfterShow takes the DataPurchase and an optional return page,
 * shows the offer's icon and cost label, and restarts a per-second countdown. The countdown writes
 * the remaining seconds to timeText. When it runs out, it closes the window and raises SetPage
 * with pageOnClose. Pressing the buy button plays a scale tween whose callback calls Buy on the
 * purchase.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyreLor.UI;

namespace CyreLor.CROWD
{
    public class WindowSpecialOffer : Window
    {
        [SerializeField] private Button buyOfferButton;

        [SerializeField] private TextMeshProUGUI rewardCostAmountText;
        [SerializeField] private TextMeshProUGUI timeText;
        [SerializeField] private Image rewardIcon;

        [Range(1, 59)]
        [SerializeField] private int timeCount = 9;
        private DataPurchase purchase;
        private int counter;
        private Coroutine wait;

        /// <summary>
        /// Calls Buy only when a purchase has been set.
        /// </summary>
        private void OnRewardPurchase()
        {
            if (purchase != null)
            {
                purchase.Buy();
            }
        }

        /// <summary>
        /// The number is shown before each one-second wait. With timeCount 9 the text reads 9 down
        /// to 1, and the window closes at the end of the ninth second, when counter reaches 0.
        /// </summary>
        private IEnumerator Wait()
        {
            while (true)
            {
                if (timeText != null)
                {
                    timeText.text = counter.ToString();
                }

                yield return new WaitForSeconds(1);
                counter--;

                if (counter < 1)
                {
                    Close();
                    Event(Message.SetPage, pageOnClose);
                }
            }
        }

        /// <summary>
        /// Click path: OnTweenBuyButton calls OnTweenBuy, which tweens the button and hands it
        /// OnBuyClick as the callback.
        /// </summary>
        private void OnTweenBuyButton()
        {
            OnTweenBuy();
        }

        private void OnTweenBuy()
        {
            buyOfferButton.transform.TweenScale(OnBuyClick);
        }

        private void OnBuyClick()
        {
            purchase.Buy();
        }

        protected override void Awake()
        {
            base.Awake();

            if (buyOfferButton != null)
            {
                buyOfferButton.onClick.AddListener(OnTweenBuyButton);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            this.purchase = parameters.Get<DataPurchase>(0);

            var page = parameters.Get<Page>(1);

            // Page.None keeps the previous pageOnClose.
            if (page != Page.None)
            {
                pageOnClose = page;
            }

            UpdateData();
        }

        private void UpdateData()
        {
            if (purchase != null)
            {
                if (this.rewardIcon != null)
                {
                    var icon = ResourcesLoader.Load<Sprite>(purchase.Reference.Icon);

                    if (icon != null)
                    {
                        rewardIcon.sprite = icon;
                    }
                }

                if (rewardCostAmountText != null)
                {
                    // Shows the reference's ready-made CostLabel.
                    rewardCostAmountText.text = purchase.Reference.CostLabel;
                }

                // A countdown from an earlier show is stopped before counter is reset, so only one
                // coroutine decrements it.
                if (wait != null)
                {
                    StopCoroutine(wait);
                    wait = null;
                }

                counter = timeCount;
                wait = StartCoroutine(Wait());
            }
        }
    }
}
