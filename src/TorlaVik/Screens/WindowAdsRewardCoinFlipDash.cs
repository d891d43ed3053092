/*
 * VIP purchase window. Awake connects the free button. AfterShow looks up the purchase reference
 * by purchaseId and fills the window from it. The purchase's permanent bonuses go into three gift
 * slots and its rewards go into three price slots. The button shows the translated full price, and
 * the terms text is formatted with the price and a store account name that depends on the
 * platform. A click first plays a ping-pong scale animation on the button; its completion callback
 * sends the shop-buy event for the purchase and then closes the window.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor
{
    public class WindowVIPMergeGame : CyreLor.UI.Window
    {
        /// <summary>
        /// Id of the purchase reference read in AfterShow; it can be overridden in the inspector.
        /// </summary>
        [SerializeField] private string                purchaseId = "zalrarel.mergeship.purchases.vip";
        [SerializeField] private RectTransform          ctrLeftGiftPlacer;
        [SerializeField] private RectTransform          ctrMiddleGiftPlacer;
        [SerializeField] private RectTransform          ctrRightGiftPlacer;
        [Space]
        [SerializeField] private RectTransform          ctrGoldPricePlacer;
        [SerializeField] private RectTransform          ctrADSPricePlacer;
        [SerializeField] private RectTransform          ctrGemPricePlacer;
        [Space]
        [SerializeField] private Button                 btnGetFree;
        [SerializeField] private TextMeshProUGUI        btnGetFreeText;
        [Space]
        [SerializeField] private TextMeshProUGUI        termsTextPlacer;
        /// <summary>
        /// Purchase reference resolved on each show; UpdateData and OnBuyClick both read it, so it
        /// must be found before either runs.
        /// </summary>
        private ReferencePurchase purchase;
        private CyreLor.IUIItem itemLeftSpecialBonus;
        private CyreLor.IUIItem itemMiddleSpecialBonus;
        private CyreLor.IUIItem itemRightSpecialBonus;
        private CyreLor.IUIItem itemGoldBonus;
        private CyreLor.IUIItem itemADSFreeBonus;
        private CyreLor.IUIItem itemGemBonus;
        
        protected override void Awake()
        {
            base.Awake();
            
            if (btnGetFree != null)
            {
                // The click does not buy directly; it starts the animation, and the animation
                // calls OnBuyClick when it finishes.
                this.btnGetFree.onClick.AddListener(this.TweenMethod);
            }
        }
        
        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            this.purchase = CyreLor.ExtensionsBase.GetRef<ReferencePurchase>(CyreLor.ReferenceType.Purchases, this.purchaseId);

            this.UpdateData();
        }
        //═════════════════════════════════════════════════════════════════════════
        // DATA
        //═════════════════════════════════════════════════════════════════════════
        
        private void UpdateData()
        {
            // At least three permanent bonuses are needed before any gift slot is filled; only
            // indices 0 to 2 are used, and extra bonuses are ignored. With two bonuses, no gift
            // slot is filled.
            if (this.purchase.PermanentBonuses.Items.Count >= 3)
            {
                if (this.ctrLeftGiftPlacer != null)
                {
                    // Each bonus item must be a ReferenceRewardUniversal, since the cast throws
                    // for any other type.
                    ReferenceRewardUniversal reward = (ReferenceRewardUniversal)this.purchase.PermanentBonuses.Items[0];
                    this.itemLeftSpecialBonus = CyreLor.UIItemType.ItemSpecialGift.Create(this.ctrLeftGiftPlacer, reward);
                }
                
                if (this.ctrMiddleGiftPlacer != null)
                {
                    ReferenceRewardUniversal reward = (ReferenceRewardUniversal)this.purchase.PermanentBonuses.Items[1];
                    this.itemMiddleSpecialBonus = CyreLor.UIItemType.ItemSpecialGift.Create(this.ctrMiddleGiftPlacer, reward);
                }
                
                if (this.ctrRightGiftPlacer != null)
                {
                    ReferenceRewardUniversal reward = (ReferenceRewardUniversal)this.purchase.PermanentBonuses.Items[2];
                    this.itemRightSpecialBonus = CyreLor.UIItemType.ItemSpecialGift.Create(this.ctrRightGiftPlacer, reward);
                }
            }
            
            // Prices follow the same rule: fewer than three rewards leaves all three price slots
            // empty. A slot whose placer is not assigned is skipped, but the other slots are still
            // filled.
            if (this.purchase.Rewards.Items.Count >= 3)
            {
                if (this.ctrGoldPricePlacer != null)
                {
                    this.itemGoldBonus = CyreLor.UIItemType.ItemPriceView.Create(this.ctrGoldPricePlacer, this.purchase.Rewards.Items[0]);
                }

                if (this.ctrADSPricePlacer != null)
                {
                    this.itemADSFreeBonus = CyreLor.UIItemType.ItemPriceView.Create(this.ctrADSPricePlacer, this.purchase.Rewards.Items[1]);
                }

                if (this.ctrGemPricePlacer != null)
                {
                    this.itemGemBonus = CyreLor.UIItemType.ItemPriceView.Create(this.ctrGemPricePlacer, this.purchase.Rewards.Items[2]);
                }
            }
            
            if (this.btnGetFreeText != null)
            {
                // The button label shows the translated FullPrice string from the purchase data.
                this.btnGetFreeText.text = this.purchase.Data.FullPrice.Translate();
            }
            
            if (this.termsTextPlacer != null)
            {
                // The translated Bonus text is used as a format string: {0} receives the price and
                // {1} receives the store name. Android gets the Google Play label, and every other
                // platform gets the iTunes label.
                this.termsTextPlacer.text = string.Format(this.purchase.Bonus.Translate(), this.purchase.Data.Price, Application.platform == RuntimePlatform.Android ? "Google Play" : "ITunes Account");
            }
        }
        //═════════════════════════════════════════════════════════════════════════
        // ANIMATIONS
        //═════════════════════════════════════════════════════════════════════════
        private void TweenMethod()
        {
            // Plays one ping-pong scale cycle on the button, then invokes OnBuyClick.
            this.btnGetFree.transform.TweenScale(this.OnBuyClick, TweenMode.PingPong, 1);
        }
        
        //BUSINESS LOGIC
        
        private void OnBuyClick()
        {            
            // Announces the purchase with its id as an ItemShopBuy message; the window then closes
            // through Close(-1f).
            this.Event(CyreLor.Message.ItemShopBuy, CyreLor.ReferenceType.Purchases, this.purchase.Id);
            this.Close(-1f);
        }
    }
}
