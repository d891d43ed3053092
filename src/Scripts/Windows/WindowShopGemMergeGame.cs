/*
 * Runs a shop window that lists purchasable gem packs, features one time-limited sale offer with a
 * countdown, and shows a remove-ads button when it applies. AfterShow sizes the grid one frame
 * later and hooks the header close button once. It then records which page opened the window,
 * loads purchase and resource data, and calls UpdateBonuses to build the item views and the sale
 * banner. UpdateTimer re-arms itself every second through a coroutine while the sale has time
 * left. Resource and sale-item change events refresh the view until AfterHide unsubscribes and
 * stops the timer.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyreLor.UI;
using UnityEngine.Purchasing;

namespace CyreLor
{
    public class WindowShopGemMergeGame : Window
    {
        [Space, SerializeField, SoundMixerSelector(SoundMixer.UI)]
        private int soundOnExitClick = 12;
        [SerializeField]
        private RectTransform banner;
        [SerializeField]
        private RectTransform saleIconPlacer;
        [SerializeField]
        private TextMeshProUGUI saleValueText;
        [SerializeField]
        private TextMeshProUGUI txtNewSaleButtonText;
        [SerializeField]
        private TextMeshProUGUI txtNewSaleText;
        [SerializeField]
        private TextMeshProUGUI txtOldSaleText;

        [Space, SerializeField]
        private Button btnGetOffer;
        [SerializeField]
        private Slider sliderOfferEnd;
        [SerializeField]
        private TextMeshProUGUI txtOfferTimeout;
        [SerializeField]
        private RectTransform othersElementsPlacer;
        [Space, SerializeField]
        private RectTransform removeADSPlace;
        [SerializeField]
        private Button removeADSButton;
        [SerializeField]
        string purchaseADSFreeId = "zalrarel.mergeship.purchases.adsremove";
        [SerializeField]
        string dataPurchaseVIPId = "zalrarel.mergeship.purchases.vip";
        [SerializeField]
        private GridLayoutGroup gridLayout;
        [Space, SerializeField]
        private PanelHeader header;
        [SerializeField]
        private ScrollRect scroll;

        private ReferencePurchases referencePurchases;
        private DataResources dataResources;
        private DataPurchases purchases;
        /// <summary>
        /// Set to the first sale-placed purchase that still has time left when the items are built,
        /// and kept on later refreshes, so the banner and timer keep following it.
        /// </summary>
        private DataPurchase specialPurchase;
        private DataPurchase dataPurchaseADSFree;
        /// <summary>
        /// Built only while null or empty, so views are normally created once per window instance;
        /// if no shop-placed items exist, the build is retried on every UpdateBonuses.
        /// </summary>
        private Dictionary<DataPurchase, IUIItem> bonusItems;
        private Button headerCloseButton;
        /// <summary>
        /// The page to return to on exit; Main means the window simply closes.
        /// </summary>
        private Page callFromPage = Page.Main;
        private IUIItem bonusItem1;
        private IUIItem bonusItem2;
        private Coroutine timeUpdate;

        private void TweenADSButton()
        {
            // The purchase runs as the tween's completion callback, so the press animation plays
            // before buying.
            removeADSButton.transform.TweenScale(OnRemoveADS);
        }
        private void OnRemoveADS()
        {
            dataPurchaseADSFree.Buy();
            // Refreshing re-reads the ads-free count, which hides the remove-ads area once it is
            // owned.
            UpdateBonuses();
        }

        protected override void Awake()
        {
            base.Awake();
            btnGetOffer.onClick.AddListener(TweenGetOtherButton);
            // Resolved once here; UpdateBonuses and OnRemoveADS use it without a null check.
            dataPurchaseADSFree = ExtensionsBase.GetData<DataPurchase>(ReferenceType.Purchases, purchaseADSFreeId);
            if (removeADSButton != null)
            {
                removeADSButton.onClick.AddListener(TweenADSButton);
            }
        }
        private IEnumerator SetSize()
        {
            // Waits one frame so layout has computed the grid's rect width before it is measured.
            yield return null;

            // Square cell side is width divided by columns minus each cell's share of the gaps.
            // For example, width 900, 3 columns and spacing 30 give 300 - 30*2/3 = 280, so three
            // cells plus two gaps fill 900.
            float size = ((RectTransform)gridLayout.transform).rect.width / gridLayout.constraintCount - (gridLayout.spacing.x * (gridLayout.constraintCount - 1) / gridLayout.constraintCount);
            Vector2 cellSize = new Vector2(size, size);
            gridLayout.cellSize = cellSize;
            scroll.horizontalNormalizedPosition = 0;
        }
        protected override void AfterShow(params object[] parameters)
        {
            StartCoroutine(SetSize());
            // The cached button keeps the listener from being added again on later shows;
            // OnDestroy removes it.
            if (headerCloseButton == null)
            {
                if (header != null)
                {
                    headerCloseButton = header.GetButtonObject();
                    if (headerCloseButton != null)
                    {

                        headerCloseButton.onClick.AddListener(OnExitButton);
                    }
                }
            }

            base.AfterShow(parameters);
            // Parameter index 1 is read as the calling page; only these three pages are
            // remembered, and any other value falls back to Main.
            Page chillFrom = parameters.Get<Page>(1);
            if (chillFrom == Page.BoostShop ||
                chillFrom == Page.RandomBonus ||
                chillFrom == Page.Shop)
            {
                callFromPage = chillFrom;
            }
            else
            {
                callFromPage = Page.Main;
            }

            purchases = ExtensionsBase.GetDatas<DataPurchases>(ReferenceType.Purchases);
            dataResources = ExtensionsBase.GetDatas<DataResources>(ReferenceType.Resources);
            referencePurchases = ExtensionsBase.GetRefs<ReferencePurchases>(ReferenceType.Purchases);
            // Must run before the subscription below, because UpdateBonuses is what assigns
            // specialPurchase.
            UpdateBonuses();

            if (dataResources != null)
            {
                dataResources.OnChangedCollection += OnOthersChanged;
            }
            if (specialPurchase != null)
            {
                specialPurchase.OnChangedItem += UpdateTimer;
            }
            // Starts the countdown now instead of waiting for a change event.
            UpdateTimer();

        }
        private void OnExitReaction()
        {
            ExtensionsBase.Instance<ISounds>(StaticType.Sounds).Play(soundOnExitClick);
        }
        private void UpdateTimer()
        {
            double leftTime = 0;
            if (specialPurchase != null)
            {
                leftTime = specialPurchase.SaleLeftTime(Payer);
            }
            // With no sale, or none left, nothing is drawn and no new coroutine starts, which ends
            // the one-second loop.
            if (specialPurchase != null && leftTime > 0)
            {
                if (sliderOfferEnd != null)
                {
                    // Fraction of the sale period remaining: 1800 s left of a 3600 s sale gives
                    // 0.5.
                    sliderOfferEnd.value = (float)(leftTime / specialPurchase.Reference.SaleRequirement.Seconds);
                }
                txtOfferTimeout.text = specialPurchase.SaleLeftTime(Payer).ToTime();
                // Stops the running loop before starting another, so event-triggered calls do not
                // stack parallel timers.
                if (timeUpdate != null)
                {
                    StopCoroutine(timeUpdate);
                }
                timeUpdate = StartCoroutine(OnTimeoutUpdate());
            }
        }
        private IEnumerator OnTimeoutUpdate()
        {
            yield return new WaitForSeconds(1);
            // Calling UpdateTimer starts a fresh copy of this coroutine, giving a repeating
            // one-second tick.
            UpdateTimer();
        }
        private void TweenGetOtherButton()
        {
            btnGetOffer.transform.TweenScale(OnGetOffer);
        }
        private void OnGetOffer()
        {
            // The sale is bought by sending a shop-buy message with its reference id, not by
            // calling Buy as remove-ads does; banner and timer are refreshed afterwards.
            Event(Message.ItemShopBuy, ReferenceType.Purchases, specialPurchase.ReferenceId);
            UpdateBonuses();
            UpdateTimer();
        }
        private void OnExitButton()
        {
            // Main means no return page was recorded, so the window closes; otherwise a SetPage
            // message sends the user back to the calling page.
            if (callFromPage == Page.Main)
            {
                Close();
            }
            else
            {
                Event(Message.SetPage, callFromPage, true);
            }
        }
        protected override void AfterHide(params object[] parameters)
        {
            base.AfterHide(parameters);

            if (dataResources != null)
            {
                dataResources.OnChangedCollection -= OnOthersChanged;
            }
            if (specialPurchase != null)
            {
                specialPurchase.OnChangedItem -= UpdateTimer;
            }
            // Stops the tick while hidden; the next AfterShow starts it again through UpdateTimer.
            if (timeUpdate != null)
            {
                StopCoroutine(timeUpdate);
            }
        }
        private void OnPayAds(bool result)
        {
        }
        public void UpdateBonuses()
        {
            // Returns early until AfterShow has loaded the resource data.
            if (dataResources == null)
            {
                return;
            }
            if (bonusItems == null || bonusItems.Count == 0)
            {
                bonusItems = new Dictionary<DataPurchase, IUIItem>();
                foreach (var item in referencePurchases.ItemsSorted)
                {
                    DataPurchase dataPurchase = item.Data;
                    // Shop-placed items get a view each; sale-placed items count only while their
                    // sale is running, and PutIntoSale then fills the banner from the current
                    // specialPurchase.
                    if (item.Place == BonusPlace.Shop)
                    {
                        bonusItems.Add(dataPurchase, CreateBonusView(dataPurchase));
                    }
                    else if (item.Place == BonusPlace.Sale && dataPurchase.SaleLeftTime(Payer) > 0)
                    {
                        if (specialPurchase == null)
                        {
                            specialPurchase = dataPurchase;
                        }
                        PutIntoSale();
                    }

                }
            }
            double leftTime = 0;
            if (specialPurchase != null)
            {
                leftTime = specialPurchase.SaleLeftTime(Payer);
            }
            // True only when a sale exists and still has time left; the banner is shown just in
            // that case.
            bool saleTimeout = specialPurchase != null && leftTime > 0;
            banner.gameObject.SetActive(saleTimeout);

            bool vipOff = ExtensionsBase.GetData<DataPurchase>(ReferenceType.Purchases, dataPurchaseVIPId).Count <= 0;
            bool adsOff = dataPurchaseADSFree.Count <= 0;
            // The remove-ads area appears only when neither VIP nor ads-free is owned (count 0 or
            // less) and no sale banner is active.
            removeADSPlace.gameObject.SetActive(vipOff && adsOff && !saleTimeout);
        }
        private void PutIntoSale()
        {
            txtNewSaleButtonText.text = specialPurchase.FullPrice;
            txtNewSaleText.text = specialPurchase.FullPrice;
            // The crossed-out price is three times LocalizedPrice followed by the currency ISO
            // code.
            txtOldSaleText.text = specialPurchase.LocalizedPrice * 3 + specialPurchase.ISO; 
            // The bonus icon is shown only when the reference has bonus text.
            saleIconPlacer.gameObject.SetActive(!specialPurchase.Reference.Bonus.IsNullOrEmpty());
            saleValueText.text = specialPurchase.Reference.Bonus;
        }
        private IUIItem CreateBonusView(DataPurchase bonus)
        {
            // Each view is parented under othersElementsPlacer and receives the purchase data and
            // Payer.
            return ExtensionMethods.Create(UIItemType.ItemShopGem, othersElementsPlacer, bonus, Payer);
        }
        private void OnOthersChanged()
        {
            UpdateBonuses();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();


            // Removes the resource listener here as well as in AfterHide, which covers destruction
            // without a hide; the header button is fetched again rather than using the cached
            // field.
            if (dataResources != null)
            {
                dataResources.OnChangedCollection -= OnOthersChanged;
            }
            if (header != null)
            {
                Button closeButton = header.GetButtonObject();
                if (closeButton != null)
                {
                    closeButton.onClick.RemoveListener(OnExitButton);
                }
            }

        }
    }
}
