/*
 * Decides, on each return to the base page, whether a daily reward is ready, and if so queues the
 * daily bonus page or a notification. Start subscribes to UI messages and OnDestroy unsubscribes.
 * A SetPage message for Page.Base runs CheckDaily, which reloads the month, counter and time data,
 * can clear the counter on a new calendar month, and then inspects the counter's requirement
 * timer. Queueing waits one frame in a coroutine.
 */
using CyreLor.ATTRIBUTES;
using System;
using System.Collections;
using UnityEngine;

namespace CyreLor
{
    public class DailyBonusController : StaticBehaviour
    {
        [SerializeField, ReferenceSelector(ReferenceType.RewardsCounter)] string dataCounterId = "rewards.counter.daily";
        [SerializeField, ReferenceSelector(ReferenceType.Resources)] string dataTimeId = "resources.time.daily";
        [SerializeField, ReferenceSelector(ReferenceType.Longs)] string dataMonths = "longs.months";
        [SerializeField] private bool autoClaim = true;
        [SerializeField] private bool notification;
        [SerializeField] private bool resetOnMiss = true;
        [SerializeField] private bool byMonth;

        private DataLong month;

        private DataResource dataTimeDaily;
        private DataRewardCounter dataDaily;
        public override StaticType StaticType => StaticType.DailyBonus;

        private void Start()
        {
            StaticType.UI.AddSubscriber(this);
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            switch (message)
            {
                case Message.SetPage:
                    var page = parameters.Get<Page>(0);
                    if(page == Page.Base)
                    {
                        CheckDaily();
                    }
                    break;
            }
        }

        protected override  void OnDestroy() 
        {
            base.OnDestroy();
            StaticType.UI.RemoveSubscriber(this);
        }

        private void CheckDaily()
        {
            month = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, dataMonths);
            dataDaily = ExtensionsBase.GetData<DataRewardCounter>(ReferenceType.RewardsCounter, dataCounterId);

            if (byMonth)
            {
                // With byMonth set, a change of local calendar month clears the counter and raises
                // DailyNewMonth, even when no reward is due.
                if (DateTime.Now.Month != month.Value)
                {
                    month.Set(DateTime.Now.Month);
                    dataDaily.Counter = 0;
                    Event(Message.DailyNewMonth);
                }
            }
            dataTimeDaily = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, dataTimeId);

            bool needToShow = false;
            var now = ExtensionsBase.CurrentTime();
            var timeDaily = dataTimeDaily.Value;
            // Acts only while rewards remain: with 7 reward items, a counter of 7 shows nothing.
            if (dataDaily.Counter < dataDaily.Reference.Rewards.Items.Count)
            {
                // Nothing is shown unless Left is negative. If its magnitude reaches Seconds (for
                // example Left -90000 with Seconds 86400) and resetOnMiss is on, the counter
                // restarts at 0.
                if (dataDaily.Reference.Requirement.Left < 0)
                {
                    if (Math.Abs(dataDaily.Reference.Requirement.Left) >= dataDaily.Reference.Requirement.Seconds && resetOnMiss)
                    {
                        dataDaily.Reference.Requirement.Update(Payer);
                        dataDaily.Counter = 0;
                        needToShow = true;
                    }
                    else
                    {
                        // Without autoClaim the requirement is not updated here, but the bonus is
                        // still flagged to show.
                        if (autoClaim)
                        {
                            dataDaily.Reference.Requirement.Update(Payer);
                        }
                        needToShow = true;
                    }
                }
            }

            if (needToShow)
            {
                Debug.LogError("Show daily");
                StartCoroutine(DailyReady());
            }
        }

        private IEnumerator DailyReady()
        {
            // autoClaim takes priority over notification, and with both off nothing is queued.
            yield return null;
            if (autoClaim)
            {
                StaticType.EventsQueue.Instance<IEventsQueue>().AddToQueue(StaticType.UI, Message.RequestPage, true, Page.DailyBonus);
            }
            else if (notification)
            {
                StaticType.EventsQueue.Instance<IEventsQueue>().AddToQueue(StaticType.UI, Message.DailyNotification, true, Message.DailyNotification);
            }
        }
    }
}
