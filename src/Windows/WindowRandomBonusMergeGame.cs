/*
 * Offers a random bonus for either an ad view or a price. AfterShow reads the bonus data from
 * parameter slot 0 unless that slot reads as true as a bool, in which case the previous bonus is
 * kept. UpdateInfo then redraws the two price views, icon and texts from the bonus reference. Both
 * buttons call DataRandomBonus.Buy, and a successful purchase queues a BonusInfo page with a
 * reward description and closes the window.
 */
using System.Collections.Generic;
using CyreLor;
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor
{
    public class WindowRandomBonusMergeGame : Window
    {
        #region Components
        [SerializeField]
        private Button buttonExit = null;
        [SerializeField]
        private Image icon = null;
        [SerializeField]
        private Button adsButton = null;
        [SerializeField]
        private RectTransform priceAdsPlacement = null;
        [SerializeField]
        private Button priceButton = null;
        [SerializeField]
        private RectTransform pricePlacement = null;
        [SerializeField]
        private TextMeshProUGUI textInfo = null;
        [SerializeField]
        private TextMeshProUGUI textTitle = null;
        #endregion Components
        #region Collections
        private DataRandomBonus dataRandomBonus = null;
        private ReferenceRandomBonus referenceRandomBonus = null;
        private Coroutine timerRoutine = null;
        private List<IUIItem> prices = null;
        #endregion Collections

        protected override void Awake() {
            base.Awake();

            // Listeners are added once per instance, so showing the window again doesn't register
            // them twice.
            adsButton.onClick.AddListener(OnAdsButtonClick);
            priceButton.onClick.AddListener(OnPriceButtonClick);
        }

        protected override void AfterHide(params object[] parameters)
        {
            base.AfterHide(parameters);
        }

        protected override void AfterShow(params object[] parameters) {
            base.AfterShow(parameters);

            // A bonus must have been set on some show before UpdateInfo runs, since it reads
            // referenceRandomBonus without a check.
            if (!parameters.Get<bool>(0))
            {
                dataRandomBonus = parameters.Get<DataRandomBonus>(0);
                referenceRandomBonus = dataRandomBonus.Reference;
            }

            UpdateInfo();
        }

        private void UpdateInfo()
        {
            // Destroys the previous price views so re-showing doesn't duplicate them.
            if (prices != null)
            {
                foreach (var item in prices) {
                    item.DestroySelf();
                }
                prices.Clear();
            }
            else
            {
                prices = new List<IUIItem>();
            }

            // The pink view sits by the ad button with the ad price, the green one by the paid
            // button with the normal price.
            prices.Add(UIItemType.ItemPriceViewEarningPink.Create(priceAdsPlacement, referenceRandomBonus.AdsPrice));
            prices.Add(UIItemType.ItemPriceViewEarningGreen.Create(pricePlacement, referenceRandomBonus.Price));

            icon.sprite = ResourcesLoader.Load<Sprite>(referenceRandomBonus.Icon);
            textInfo.text = referenceRandomBonus.Info.Translate();
            textTitle.text = referenceRandomBonus.Title.Translate();
        }

        private void OnAdsButtonClick() {
            // An ad purchase reports back through AfterBuy; a false return from Buy is shown to
            // the player as no video being available, with a warning that receives 2 as its last
            // argument.
            if (!dataRandomBonus.Buy(Payer, true, AfterBuy)) {
                Debug.LogErrorFormat("Can't ads bonus: {0}", dataRandomBonus.Id);
                Event(Message.ShowWarning, "c_ads_no_video".Translate(), 2);
                return;
            }
        }

        /// <summary>
        /// Only a successful result continues; on failure the window stays open.
        /// </summary>
        private void AfterBuy(bool result) {
            if (result) {
                var rewardItem = new ReferenceRewardUniversal();
                rewardItem.ResourceType = ReferenceType.RandomBonuses;
                rewardItem.ResourceId = dataRandomBonus.ReferenceId;
                // Both sides of the reward text use the bonus reference's Info key.
                rewardItem.TextRight = dataRandomBonus.Reference.Info;
                rewardItem.TextLeft = dataRandomBonus.Reference.Info;
                
                // The BonusInfo page request goes through the events queue to the UI, with the
                // reward item as its argument.
                ExtensionsBase.Instance<IEventsQueue>(StaticType.EventsQueue)
                        .AddToQueue(StaticType.UI, Message.RequestPage, false, Page.BonusInfo, rewardItem);


                Close();
            }
        }

        private void OnPriceButtonClick()
        {
            // A paid purchase passes no callback: false closes the window and opens the gem shop
            // with RandomBonus as the return page, and true calls AfterBuy directly.
            if (!dataRandomBonus.Buy(Payer, false, null))
            {
                Close();
                ((ISubscriber)ExtensionsBase.Instance(StaticType.UI)).Reaction(Message.SetPage, Page.GemShop, Page.RandomBonus);
                return;
            }
            AfterBuy(true);
        }
    }
}
