/*
 * Daily reward calendar. It lazily resolves the reward counter named by dataCounterId and builds
 * one item per reward in Init. The Claim button grants the current day's reward, shows a matching
 * popup and refreshes the view. UpdateUI lets you claim only while a later day exists and the
 * counter's requirement has nothing left.
 */
using CyreLor.FARM;
using CyreLor.UI.FARM;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

namespace CyreLor.UI
{
    public class WindowDaily : WindowFarm
    {
        [SerializeField]
        private Button btnClose, btnClaim;
        /// <summary>
        /// Id looked up in the rewards-counter collection; it picks which counter this window
        /// shows.
        /// </summary>
        [SerializeField]
        private string dataCounterId = "rewards.counter.daily";
        [SerializeField]
        private RectTransform itemsParent;
        [SerializeField]
        private TextMeshProUGUI title2, textButton;
        [SerializeField, SoundMixerSelector(SoundMixer.UI)]
        private int soundGet = -1;

        private List<IUIItem> items = new List<IUIItem>();
        private DataRewardsCounter daily;
        /// <summary>
        /// Both the collection and the chosen counter are looked up on first use and cached.
        /// </summary>
        private DataRewardsCounter Daily 
        { 
            get 
            { 
                if (daily == null)
                { 
                    daily = ExtensionsBase.GetDatas<DataRewardsCounter>(ReferenceType.RewardsCounter);
                }
                return daily;
            }
        }
        private DataRewardCounter currentDaily;
        private DataRewardCounter CurrentDaily 
        { 
            get
            {
                if (currentDaily == null)
                { 
                    currentDaily = Daily.GetItem<DataRewardCounter>(dataCounterId);
                }
                return currentDaily;
            }
        }
        /// <summary>
        /// False once the counter reaches the number of rewards, e.g. counter 30 with 30 rewards.
        /// </summary>
        private bool NextDayExists => CurrentDaily.Counter < CurrentDaily.Reference.Rewards.Items.Count;

        protected override void Init()
        {
            base.Init();

            if (!Application.isPlaying)
            {
                return;
            }

            btnClose.onClick.AddListener(() => StaticType.UI.Reaction(Message.RequestPage, Page.Base));
            btnClaim.onClick.AddListener(Claim);

            IUIItem item = null;
            // The items are built once from the reward list. UpdateUI later indexes that list by
            // item position, so the two must stay the same length.
            for (int i = 0; i < CurrentDaily.Reference.Rewards.Items.Count; i++)
            {
                item = ExtensionMethods.Create(UIItemType.ItemDailyBonus, itemsParent, new object[] { CurrentDaily.Reference.Rewards.Items[i], CurrentDaily.Counter });
                items.Add(item);
            }
        }

        protected override void AfterShow(params object[] parameters)
        {
            if (!Application.isPlaying)
            {
                return;
            }

            base.AfterShow(parameters);

            // Month keys run from "month_1" to "month_12", taken from the local clock.
            title2.SetText(ExtensionMethods.Translate("month_" + DateTime.Now.Month));
            UpdateUI();
        }

        private void Claim()
        {
            Sounds.Play(soundGet);

            // CurrentDaily.Get() supplies the reward to grant, which is then granted through Do
            // below.
            var rewards = CurrentDaily.Get();
            // The first substring found in the resource id picks the popup, so the order of these
            // checks decides ids that match more than one. An id matching none shows no popup but
            // is still granted.
            if (rewards.ResourceId.Contains("timeWarps"))
            {
                StaticType.UI.Reaction(Message.NewPopup, PopupType.TimeWarp);
            }
            else if (rewards.ResourceId.Contains("plant"))
            {
                StaticType.UI.Reaction(Message.NewPopup, PopupType.Plants, Farm.Plants.GetItem<DataPlant>(rewards.ResourceId).Reference.Icon);
            }
            else if (rewards.ResourceId.Contains("gold"))
            {
                StaticType.UI.Reaction(Message.NewPopup, PopupType.Gold, rewards.GetAmount(Payer, 1));
            }
            else if (rewards.ResourceId.Contains("gems"))
            {
                StaticType.UI.Reaction(Message.NewPopup, PopupType.Gems, rewards.GetAmount(Payer, 1));
            }
            else if (rewards.ResourceId.Contains("seeds"))
            {
                StaticType.UI.Reaction(Message.NewPopup, PopupType.Seeds, rewards.GetAmount(Payer, 1));
            }
            else if (rewards.ResourceId.Contains("permanent"))
            {
                StaticType.UI.Reaction(Message.NewPopup, PopupType.Permanent);
            }
            else if (rewards.ResourceId.Contains("lootBox"))
            {
                StaticType.UI.Reaction(Message.NewPopup, PopupType.Box, rewards.Amount);
            }

            // Amount is cast to long for the grant; the popups above read GetAmount or Amount for
            // display.
            rewards.Do(Payer, null, (long)rewards.Amount);

            // Refreshes the requirement so UpdateUI sees the new Left value and locks the button.
            CurrentDaily.Reference.Requirement.Update(Payer);

            UpdateUI();
        }

        private void UpdateUI()
        {
            bool readyToClain = NextDayExists && CurrentDaily.Reference.Requirement.Left <= 0;
            string text;
            if (readyToClain)
            {
                text = "daily_button_claim";
            }
            else
            {
                // Once the last reward is claimed the label says next month, otherwise tomorrow.
                text = "daily_button_" + (NextDayExists ? "tomorrow" : "nextMonth");
            }
            textButton.SetText(ExtensionMethods.Translate(text));
            btnClaim.interactable = readyToClain;

            for (int j = 0; j < items.Count; j++)
            {
                items[j].Initialize(CurrentDaily.Reference.Rewards.Items[j], CurrentDaily.Counter);
            }
        }
        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            switch (message)
            {
                case Message.DailyNotification:
                    UpdateUI();
                    break;
                default:
                    break;
            }
        }
    }
}
