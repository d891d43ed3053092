/*
 * Shows one time bonus, selected by bonusId, as a remaining-time label and a progress bar, and
 * offers to buy it through ads or a price. Data and both price views are set up once in Awake.
 * Each show subscribes to item changes and starts a coroutine that refreshes the display every
 * second; each hide undoes both. Button clicks first play a ping-pong scale tween and run the
 * purchase as its callback. A successful buy replaces any queued BonusInfo page with one showing
 * the current remaining time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CyreLor;
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace CyreLor {
public class WindowSpeedBoostMergeGame : Window {
        /// <summary>
        /// Id looked up in the TimeBonuses data in Awake, so it must be set before the object
        /// awakes.
        /// </summary>
        [SerializeField] private string bonusId = "timeBonuses.speedboost";

        [SerializeField] private Slider timeProgress;
        
        [SerializeField] private Button adsButton;
        [SerializeField] private RectTransform priceAdsPlacement;
        [SerializeField] private Button priceButton;
        [SerializeField] private RectTransform pricePlacement;
        
        [SerializeField] private TextMeshProUGUI textTimer;
        
        private DataTimeBonus dataTimeBonus;
        
        private Coroutine timerRoutine;

        protected override void Awake()
        {
                base.Awake();
                dataTimeBonus = ExtensionsBase.GetData<DataTimeBonus>(ReferenceType.TimeBonuses, bonusId);
                adsButton.onClick.AddListener(TweenADSButton);
                priceButton.onClick.AddListener(TweenPriceButton);
                
                // Price views are built only when the lookup found the bonus.
                if (dataTimeBonus != null)
                {
                        UIItemType.ItemPriceViewEarningPink.Create(priceAdsPlacement, dataTimeBonus.Reference.AdsPrice);
                        UIItemType.ItemPriceViewEarningGreen.Create(pricePlacement, dataTimeBonus.Reference.Price);
                }
        }
        
        protected override void AfterHide(params object[] parameters)
        {
                base.AfterHide(parameters);
                if (dataTimeBonus != null)
                {
                        dataTimeBonus.OnChangedItem -= UpdateInfo;
                }

                // Stopping the coroutine and clearing the field lets the next AfterShow start a
                // fresh one.
                if (timerRoutine != null)
                {
                        StopCoroutine(timerRoutine);
                        timerRoutine = null;
                }
        }
        
        protected override void AfterShow(params object[] parameters)
        {
                base.AfterShow(parameters);
                // Added on every show and removed on hide, so one handler exists per shown period.
                dataTimeBonus.OnChangedItem += UpdateInfo;
                UpdateInfo();
                // The null check keeps a single timer coroutine even if AfterShow runs twice
                // without a hide.
                if (timerRoutine == null)
                {
                        timerRoutine = StartCoroutine(TimerUpdate());
                }
        }
        
        private IEnumerator TimerUpdate()
        {
                while (true)
                {
                        // Refreshes first and then waits, so the display updates at once and then
                        // once a second until the coroutine is stopped.
                        UpdateInfo();
                        yield return new WaitForSeconds(1);
                }    
        }
        
        private void UpdateInfo()
        {
                // Negative remaining time is clamped before formatting, so a bonus at -5 is shown
                // as the ToTime of 0.
                textTimer.text = Math.Max(dataTimeBonus.Left.current, 0).ToTime();
                timeProgress.value = dataTimeBonus.Left.Percent;
        }
        private void TweenADSButton() => adsButton.transform.TweenScale(OnAdsButtonClick, TweenMode.PingPong);

        private void OnAdsButtonClick()
        {
                // True selects the ads path, whose result arrives later through AfterBuy; a false
                // return means the purchase did not start, which is logged and shown as a
                // c_ads_no_video warning.
                if (dataTimeBonus.Buy(ExtensionsBase.Instance<IProfileCommon>(StaticType.ProfileCommon), true, AfterBuy) == false)
                {
                        Debug.LogErrorFormat("Can't ads bonus: {0}", dataTimeBonus.ReferenceId);
                        
                        Event(Message.ShowWarning, "c_ads_no_video".Translate(), 2);
                }
        }
        
        private void AfterBuy(bool result)
        {
                // A failed ads result does nothing here.
                if (result) 
                {
                        // The queued BonusInfo page is removed before a new one is added, so the
                        // queue holds just the latest one with the current remaining time.
                        ExtensionsBase.Instance<IEventsQueue>(StaticType.EventsQueue).RemoveFromQueue(Page.BonusInfo);
                        ExtensionsBase.Instance<IEventsQueue>(StaticType.EventsQueue).AddToQueue(StaticType.UI, Message.RequestPage, false, Page.BonusInfo, new ReferenceRewardUniversal()
                        {
                                ResourceType = ReferenceType.TimeBonuses,
                                ResourceId = this.dataTimeBonus.ReferenceId,
                                TextRight = dataTimeBonus.Left.current.ToTime()
                        });
                }
        }
        
        private void TweenPriceButton() => priceButton.transform.TweenScale(OnPriceButtonClick, TweenMode.PingPong);

        private void OnPriceButtonClick()
        {
                // The price path passes no callback: a false return opens the GemShop page, and
                // success calls AfterBuy(true) directly to queue the same BonusInfo page as the
                // ads path.
                if (dataTimeBonus.Buy(ExtensionsBase.Instance<IProfileCommon>(StaticType.ProfileCommon), false, null) == false)
                {
                        ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.GemShop);
                }
                else
                {
                        AfterBuy(true);
                }
        }
}
}
