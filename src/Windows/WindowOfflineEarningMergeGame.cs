/*
 * Shows the offline-earnings reward and lets the player claim it through an ad, through gems, or
 * in the usual way when the window closes. AfterShow loads the slot data and the VIP purchase
 * data, fills in the amount text and rebuilds the price buttons. Each button click plays a scale
 * tween, and its callback then calls dataSlots.GetOfflineEarning with a getting type. The
 * isGetReward flag is cleared on each show and records that an ad or gem route was taken, so
 * AfterHide claims the usual earning only when neither was.
 */
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor
{
    public class WindowOfflineEarningMergeGame : Window
    {
        #region Components
        [SerializeField]
        private TextMeshProUGUI txtMoneyAmount = null;
        [SerializeField]
        private RectTransform cntADSButton = null;
        [SerializeField]
        private Button btnADS = null;
        [SerializeField]
        private RectTransform cntGemButton = null;
        [SerializeField]
        private Button btnGem = null;

        [SerializeField]
        private Image imgExtra = null;
        [SerializeField]
        private TextMeshProUGUI txtExtraText = null;
        [SerializeField]
        private RectTransform cntExtraButton = null;
        #endregion Components
        #region Collections
        /// <summary>
        /// Loaded in AfterShow on the first show and reused on later shows. OnExitButtonClick
        /// returns early while this is still null.
        /// </summary>
        private DataSlots dataSlots = null;
        private DataPermanentBonus dataPermanentBonus = null;
        private DataPurchase dataPurchase = null;

        [SerializeField] [SoundMixerSelector(SoundMixer.UI)]
        private int soundOnExitClick = 12;

        [SerializeField]
        private string permanentBonusId = "permanentBonuses.offlineEarnings";
        [SerializeField]
        private string vipPurchaseId = "zalrarel.mergeship.purchases.vip";

        private IUIItem buttonADS = null;
        private IUIItem buttonGetGem = null;

        /// <summary>
        /// True once the ad claim succeeded or a gem claim was attempted. AfterHide checks it to
        /// decide whether to grant the usual earning.
        /// </summary>
        private bool isGetReward = false;
        #endregion Colections

        #region Actions
        protected override void Awake() {
            base.Awake();

            // A click first runs a scale tween, and the claim logic runs in the tween's completion
            // callback.
            btnADS.onClick.AddListener(TweenADSButton);
            btnGem.onClick.AddListener(TweenGemButton);
        }

        private void TweenADSButton() {
            btnADS.transform.TweenScale(OnAdsButtonClick);
        }
        private void OnAdsButtonClick() {
            // On failure the flag stays false, so closing the window later still grants the usual
            // earning.
            if (!dataSlots.GetOfflineEarning(Payer, OfflineEarningGettingType.Ads)) {
                Debug.LogErrorFormat("Can't get ads bonus: {0}", dataSlots.Reference.OffLineEarningAdsPrice.Id);
                Event(Message.ShowWarning, "c_ads_no_video".Translate(), 2);
                return;
            }
            ExtensionsBase.Instance<ISounds>(StaticType.Sounds).Play(soundOnExitClick);
            isGetReward = true;
            // The flag is set before the page change so that AfterHide does not also claim the
            // usual earning.
            Event(Message.SetPage, Page.Main);
        }

        private void TweenGemButton()
        {
            btnGem.transform.TweenScale(OnGemButtonClick);
        }
        private void OnGemButtonClick()
        {
            if (!dataSlots.GetOfflineEarning(Payer, OfflineEarningGettingType.Gems))
            {
                Debug.LogErrorFormat("Can't get gem bonus: {0}", dataSlots.Reference.OffLineEarningGemsPrice.Id);
                // The flag is set even though the gem claim failed, so hiding this window to open
                // the gem shop does not grant the usual earning.
                isGetReward = true;
                ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.GemShop);
                return;
            }
            isGetReward = true;
            Close();
        }

        public void OnExitButtonClick()
        {
            // Guards a hide that happens before AfterShow has loaded the slot data.
            if (dataSlots == null) return;
            if (!dataSlots.GetOfflineEarning(Payer, OfflineEarningGettingType.Usual))
            {
                Debug.LogError("Can't get usual bonus");
                return;
            }
        }

        #endregion Actions

        protected override void AfterShow(params object[] parameters) {
            base.AfterShow(parameters);

            if (dataSlots == null) {
                dataSlots = ExtensionsBase.GetDatas<DataSlots>(ReferenceType.Slots);
            }
            if (dataPurchase == null) {
                dataPurchase = ExtensionsBase.GetData<DataPurchase>(ReferenceType.Purchases, vipPurchaseId);
            }

            UpdateInfo(dataSlots);
            // The flag is cleared on every show so that a reward from an earlier opening cannot
            // suppress this opening's usual claim.
            isGetReward = false;
        }

        protected override void AfterHide(params object[] parameters)
        {
            base.AfterHide(parameters);

            if (!isGetReward)
            {
                OnExitButtonClick();
            }
        }

        private void UpdateInfo(DataSlots unit)
        {
            if (txtMoneyAmount != null)
            {
                txtMoneyAmount.text = "+" + unit.GetOfflineEarningValue().ToFormatNumber();
            }

            UpdateButtons();
        }

        private void UpdateButtons()
        {
            // Old price items are destroyed before new ones are created, so repeated shows do not
            // stack buttons in the containers.
            if (buttonADS != null) buttonADS.DestroySelf();
            buttonADS = UIItemType.ItemPriceViewEarningPink.Create(cntADSButton, dataSlots.Reference.OffLineEarningAdsPrice, Payer);

            if (buttonGetGem != null) buttonGetGem.DestroySelf();
            buttonGetGem = UIItemType.ItemPriceViewEarningGreen.Create(cntGemButton, dataSlots.Reference.OffLineEarningGemsPrice, Payer);

            // The extra offer elements are visible only while the VIP purchase count is zero or
            // less.
            imgExtra.gameObject.SetActive(dataPurchase.Count <= 0);
            txtExtraText.gameObject.SetActive(dataPurchase.Count <= 0);
            cntExtraButton.gameObject.SetActive(dataPurchase.Count <= 0);
        }
    }
}
