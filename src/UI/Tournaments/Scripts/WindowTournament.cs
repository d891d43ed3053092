/*
 * Tournament window that, on every show, initializes each leaderboard tab, creates the
 * place-reward items once and starts a countdown.
 */
namespace CyreLor.UI
{
    using System.Collections;
    using System.Collections.Generic;
    using CyreLor.ATTRIBUTES;
    using TMPro;
    using UnityEngine;

    public class WindowTournament : Window
    {
        [SerializeField] private List<TransformMapper> placers;
        [SerializeField] private RectTransform rootRewards;
        [SerializeField] private string dataRewardsId;
        [SerializeField] private TextMeshProUGUI timer;

        private List<IUIItem> items;

        private IEnumerator Timer()
        {
            // Updates the countdown from the first tab's remaining time every second. It depends
            // on UpdateInfo having already called Init on that tab.
            while (true)
            {
                this.timer.text = placers[0].DataTop.Left.ToTimeFull();

                yield return new WaitForSeconds(1);
            }
        }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            UpdateInfo();
        }

        private void UpdateInfo()
        {
            ReferenceRewardsPlace refRewards = null;

            if (!dataRewardsId.IsNullOrEmpty())
            {
                // The reward list is looked up only when an id is configured.
                refRewards = ExtensionsBase.GetRefs<ReferenceRewardsPlaceContainer>(ReferenceType.RewardsPlace).GetRef<ReferenceRewardPlaceContainer>(dataRewardsId).Rewards;
            }

            foreach (TransformMapper placer in placers)
            {
                placer.Init();
            }

            // Reward items are built only on the first show. Rewards with zero amount or with
            // Order −1 are skipped.
            if (rootRewards != null && refRewards != null && items == null)
            {
                items = new List<IUIItem>();
                foreach (ReferenceRewardPlace reward in refRewards.Items)
                {
                    if (reward.GetAmount(Payer) != 0 && reward.Order != -1)
                    {
                        items.Add(ExtensionMethods.Create(UIItemType.ItemRewardPlace, rootRewards, reward));
                    }
                }
            }

            if (timer != null)
            {
                // A new timer coroutine is started on each show.
                StartCoroutine(Timer());
            }
        }
    }
}
