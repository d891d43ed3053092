/*
 * Shows a six-step reward chain that advances through ads, plus a row of four rewards to choose
 * from. Rewards.Items of the chain reference is read by position: 0–5 are the chain steps and 6–9
 * are the choosable extras. ButtonAction either pays with an ad, whose OnAdsComplete advances the
 * chain, or, once Farm reports the ad reward ready, grants every reached step and remakes the
 * chain. Each path ends in UpdateUI, which lays the window out from the chain counter and the
 * ready flag. Update keeps the ad cooldown timer visible and ticking.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyreLor;
using CyreLor.UI.FARM;

namespace CyreLor.UI
{
    public class WindowChain : WindowFarm
    {
        [SerializeField] private RectTransform itemsParent;
        [SerializeField] private List<Toggle> toggles = new List<Toggle>();
        [SerializeField] private RectTransform itemsParentChoose;
        [SerializeField] private Button buttonAction;
        [SerializeField] private Image buttonIcon;
        [SerializeField] private ReferenceGetter chainID;
        [SerializeField] private TextMeshProUGUI timeValue;
        [SerializeField] private TextMeshProUGUI timeCaption;
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private TextMeshProUGUI subtitle1;
        [SerializeField] private TextMeshProUGUI subtitle2;
        [SerializeField] private TextMeshProUGUI title1;
        [SerializeField] private TextMeshProUGUI title2;
        [SerializeField] private GameObject itemClock;
        [SerializeField] private TextMeshProUGUI textButton;
        [SerializeField] private ReferenceGetter chainAdsTime;
        /// <summary>
        /// Must hold at least as many entries as there are toggles. Init and ResetChain use the
        /// first 4; AfterShow uses one per toggle.
        /// </summary>
        [SerializeField] private List<ItemChain> itemsChoose = new List<ItemChain>();
        [SerializeField] private ToggleGroup toggleGroup;
        private float animTime;
        /// <summary>
        /// Index 0–3 of the chosen extra, or -1 when none is chosen. At counter 6 the action button
        /// stays disabled until this is set.
        /// </summary>
        private int rewardSelected = -1;
        /// <summary>
        /// Last shown state of the cooldown timer, so Update toggles the timer's objects only when
        /// that state flips.
        /// </summary>
        private bool active;
        /// <summary>
        /// Views of the chain steps; UpdateUI may destroy the tail of this list and later recreate
        /// it.
        /// </summary>
        private List<IUIItem> items = new List<IUIItem>();

        /// <summary>
        /// Chain data comes from an inspector reference; Farm.Chain is read alongside it elsewhere
        /// in this class.
        /// </summary>
        private DataRewardCounter Chain { get => (DataRewardCounter)chainID.Data; }

        protected override void Init()
        {
            if (!Application.isPlaying) { return; }

            base.Init();
            IUIItem item = null;
            // Creates one view per chain step, indices 0–5, each given the current counter.
            for (int i = 0; i < 6; i++)
            {
                item = ExtensionMethods.Create(UIItemType.ItemChain, itemsParent, Chain.Reference.Rewards.Items[i], Chain.Counter);
                items.Add(item);
            }
            for (int i = 0; i < 4; i++)
            {
                itemsChoose[i].Initialize(Chain.Reference.Rewards.Items[6 + i], 0, true);
                // Copies i so that each listener keeps its own index instead of sharing the loop
                // variable's final value.
                int x = i;
                toggles[x].onValueChanged.AddListener(delegate (bool isOn) { Choosed(x, toggles[x]); });
            }
            buttonAction.onClick.AddListener(ButtonAction);
        }

        private void Choosed(int k, Toggle toggle)
        {
            // Ignores off events, such as the previous toggle's event when the group switches and
            // the resets in AfterShow.
            if (toggle.isOn == false) { return; }
            rewardSelected = k;
            // After the first pick, the group no longer lets the selection be cleared; AfterHide
            // restores switching off.
            toggleGroup.allowSwitchOff = false;
            // After the layout refresh, the chosen extra's ResourceId is copied into step 5 of
            // Farm.Chain, so that step carries the picked resource.
            UpdateUI();
            ((ReferenceRewardUniversal)Farm.Chain.Reference.Rewards.Items[5]).ResourceId = ((ReferenceRewardUniversal)Farm.Chain.Reference.Rewards.Items[6 + k]).ResourceId;
        }

        private void SetAnimationTime(float coeff)
        {
        }

        protected override void AfterShow(params object[] parameters)
        {
            if (!Application.isPlaying) { return; }
            base.AfterShow(parameters);
            // Clears every toggle (their events return early in Choosed) and rebinds the extras to
            // items 6 onward before the layout is built.
            for (int i = 0; i < toggles.Count; i++)
            {
                toggles[i].isOn = false;
                itemsChoose[i].Initialize(Chain.Reference.Rewards.Items[6 + i], 0, true);
            }
            UpdateUI();
        }

        protected override void AfterHide(params object[] parameters)
        {
            if (!Application.isPlaying) { return; }
            base.AfterHide(parameters);
            // Switch-off must be allowed again before the selected toggle is cleared; otherwise
            // the group would keep it on.
            toggleGroup.allowSwitchOff = true;
            Canvas.ForceUpdateCanvases();
            if (rewardSelected != -1)
            {
                toggles[rewardSelected].isOn = false;
            }
            rewardSelected = -1;
        }

        private void UpdateUI()
        {
            // Gives three layouts. When the reward is not ready, items sit at y -200. When it is
            // ready below counter 6, items sit at -50. When it is ready at counter 6, items rise
            // to 130 at 0.8 scale, and the four extras and subtitle2 are shown.
            bool chainComlete = Farm.ChainAdsRewardReady;
            bool chainRewardsBigger = chainComlete && Farm.Chain.Counter == 6;
            // The button hides only when the reward is not ready and the counter has reached 6.
            // When the reward is ready at counter 6, the button stays disabled until an extra is
            // picked.
            buttonAction.gameObject.SetActive(chainComlete || Farm.Chain.Counter < 6);
            buttonAction.interactable = Farm.Chain.Counter < 6 || rewardSelected != -1;
            textButton.SetText(Farm.ChainAdsRewardReady ? ExtensionMethods.Translate("chain_button_reward") : ExtensionMethods.Translate("chain_button_next"));
            buttonIcon.gameObject.SetActive(!Farm.ChainAdsRewardReady);
            // When the ad icon is shown, the text shifts 70 to the right to clear it.
            textButton.rectTransform.anchoredPosition = new Vector2(Farm.ChainAdsRewardReady ? 0 : 70, 9);
            text.gameObject.SetActive(!Farm.ChainAdsRewardReady && Farm.Chain.Counter == 6);
            title1.gameObject.SetActive(!Farm.ChainAdsRewardReady);
            title2.SetText(Farm.ChainAdsRewardReady ? ExtensionMethods.Translate("chain_title_reward") : ExtensionMethods.Translate("chain_title2"));
            subtitle1.gameObject.SetActive(Farm.ChainAdsRewardReady);
            subtitle1.rectTransform.anchoredPosition = new Vector2(0, chainRewardsBigger ? 280 : 200);
            subtitle2.gameObject.SetActive(chainRewardsBigger);
            itemsParentChoose.gameObject.SetActive(chainRewardsBigger);
            itemsParent.anchoredPosition = new Vector2(0f, chainRewardsBigger ? 130 : (chainComlete ? -50 : -200));
            itemsParent.localScale = chainRewardsBigger ? new Vector3(0.8f, 0.8f, 1f) : Vector3.one;
            // When the reward is not ready, all 6 steps are shown. When it is ready, the reached
            // steps are shown, capped at 5. For example, counter 6 gives 5 views with the sixth
            // destroyed, and counter 3 destroys views 3–5.
            int counter = Farm.ChainAdsRewardReady ? Chain.Counter : 6;
            if (Farm.ChainAdsRewardReady)
            {
                counter = Mathf.Min(5, counter);
                for (int i = items.Count - 1; i >= counter; i--)
                {
                    items[i].DestroySelf();
                    items.RemoveAt(i);
                }
            }
            IUIItem item = null;
            // Reuses existing views and recreates any destroyed earlier, so a later not-ready pass
            // restores all 6.
            for (int i = 0; i < counter; i++)
            {
                if (items.Count > i)
                {
                    item = items[i];
                    item.Initialize(Chain.Reference.Rewards.Items[i], Chain.Counter);
                }
                else
                {
                    item = ExtensionMethods.Create(UIItemType.ItemChain, itemsParent, Chain.Reference.Rewards.Items[i], Chain.Counter);
                    items.Add(item);
                }
            }
        }

        private void ButtonAction()
        {
            // Grants each reached step in order, but only the last three get a popup; for example,
            // counter 6 pops steps 3, 4 and 5. The popup type follows the first substring of
            // ResourceId that matches, and a step matching none is granted without a popup.
            if (Farm.ChainAdsRewardReady)
            {
                for (int i = 0; i < Chain.Counter; i++)
                {
                    ReferenceRewardUniversal reference = (ReferenceRewardUniversal)Chain.Reference.Rewards.Items[i];
                    if (Chain.Counter - i <= 3)
                    {
                        string path = reference.ResourceId;
                        if (path.Contains("timeWarps"))
                        {
                            ExtensionsBase.Reaction(StaticType.UI, Message.NewPopup, CyreLor.UI.FARM.PopupType.TimeWarp);
                        }
                        else if (path.Contains("plant"))
                        {
                            ExtensionsBase.Reaction(StaticType.UI, Message.NewPopup, CyreLor.UI.FARM.PopupType.Plants, Farm.Plants.GetItem<DataPlant>(path).Reference.Icon);
                        }
                        else if (path.Contains("gold"))
                        {
                            ExtensionsBase.Reaction(StaticType.UI, Message.NewPopup, CyreLor.UI.FARM.PopupType.Gold, reference.GetAmount(Payer, 1));
                        }
                        else if (path.Contains("gems"))
                        {
                            ExtensionsBase.Reaction(StaticType.UI, Message.NewPopup, CyreLor.UI.FARM.PopupType.Gems, reference.GetAmount(Payer, 1));
                        }
                        else if (path.Contains("seeds"))
                        {
                            ExtensionsBase.Reaction(StaticType.UI, Message.NewPopup, CyreLor.UI.FARM.PopupType.Seeds, reference.GetAmount(Payer, 1));
                        }
                        else if (path.Contains("lootBox"))
                        {
                            ExtensionsBase.Reaction(StaticType.UI, Message.NewPopup, CyreLor.UI.FARM.PopupType.Box, reference.Amount);
                        }
                    }
                    // The grant runs for every reached step, whether or not it showed a popup.
                    reference.Do(Payer, null, (long)reference.Amount);
                }
                // RemakeChain is broadcast to rebuild the chain, and the extras are rebound
                // afterwards.
                ResetChain();
                UpdateUI();
            }
            else
            {
                // The ad price is paid here, and the result arrives in OnAdsComplete.
                Chain.Reference.ADSPrice.Pay(Payer, OnAdsComplete, 1);
            }
        }

        private void OnAdsComplete(bool complete)
        {
            if (complete)
            {
                // On success the ad is recorded, the chain advances one step and the layout is
                // refreshed; a failure opens the ad error page instead.
                Farm.AdsComplete();
                Farm.ChainStep();
                SetAnimationTime(Chain.Counter / (float)(6 + 1));
                UpdateUI();
            }
            else
            {
                ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.AdsError);
            }
        }

        private void ResetChain()
        {
            ExtensionsBase.Reaction(StaticType.UI, Message.RemakeChain);
            for (int i = 0; i < 4; i++)
            {
                itemsChoose[i].Initialize(Chain.Reference.Rewards.Items[6 + i], 0, true);
            }
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            // Refreshes when Farm signals that the ad reward has become ready.
            if (message == Message.ChainRewardReady)
            {
                UpdateUI();
            }
        }

        protected void Update()
        {
            if (!Application.isPlaying) { return; }
            base.Update();
            // Lets Farm check the ad cooldown every frame; the timer is shown while time remains.
            Farm.ChainAdsCheck();
            bool activeStatus = Farm.Reference.TimeChainAds.Left > 0;
            if (active != activeStatus)
            {
                timeValue.gameObject.SetActive(activeStatus);
                timeCaption.gameObject.SetActive(activeStatus);
                itemClock.gameObject.SetActive(activeStatus);
                active = activeStatus;
            }
            if (active)
            {
                // The remaining cooldown is rewritten every frame while the timer is active.
                timeValue.SetText(ExtensionMethods.GetTimeString((int)Farm.Reference.TimeChainAds.Left, 3, true, false, false, false, false, false));
            }
        }
    }
}
