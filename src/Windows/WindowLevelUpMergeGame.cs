/*
 * Shows the player's rank level, the rewards for that rank and a progress bar across the
 * gem-reward interval that holds the current level. AfterShow passes the rank from parameter slot
 * 0 to UpdateInfo. UpdateInfo subscribes to the rank's OnUpdate event, so each update redraws the
 * bar through OnUpdateRank and UpdateProgressImage. The intervals are built once from every
 * reference rank, sorted by level, and kept in rewardIntervals for later updates. The bar value
 * averages the clamped progress of each step segment in the current interval.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using CyreLor.UI;
using TMPro;

namespace CyreLor
{
    public class WindowLevelUpMergeGame : Window
    {
        #region Components
        [SerializeField]
        private Button buttonExit = null;
        [Space()]
        [SerializeField]
        private TextMeshProUGUI txtUserLevel = null;
        [SerializeField]
        private RectTransform cntAwardItems = null;
        [Space()]
        [SerializeField]
        private Slider experienceProgress = null;
        [SerializeField]
        private TextMeshProUGUI txtStartLevel = null;
        [SerializeField]
        private TextMeshProUGUI txtFirstStepLevel = null;
        [SerializeField]
        private GameObject objGotText1 = null;
        [SerializeField]
        private TextMeshProUGUI txtSecondStepLevel = null;
        [SerializeField]
        private GameObject objGotText2 = null;
        [SerializeField]
        private TextMeshProUGUI txtThirdStepLevel = null;
        [SerializeField]
        private GameObject objGotText3 = null;
        [SerializeField]
        private Image imgFirstStepLevel = null;
        [SerializeField]
        private Image imgSecondStepLevel = null;
        [SerializeField]
        private Image imgThirdStepLevel = null;

        #endregion Components
        #region Collections
        /// <summary>
        /// Rank whose OnUpdate event is subscribed; UpdateInfo unsubscribes it when a different
        /// rank arrives, and OnDestroy unsubscribes it.
        /// </summary>
        private IRank rank = null;
        private ReferencePrices rewards = null;
        private int startLevel = 0;

        private List<IUIItem> rewardItems = null;
        /// <summary>
        /// Built lazily on the first progress update and then reused; each key is the vector from
        /// RewardsInterval.GetLevels, where GetCurrentInterval reads x as the first level and the
        /// last nonzero of y, z, w as the end level.
        /// </summary>
        private Dictionary<Vector4, RewardsInterval> rewardIntervals = null;
        #endregion Collections

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            // The rank is expected in parameter slot 0.
            UpdateInfo(parameters.Get<IRank>(0));
        }

        public void UpdateInfo(IRank newRank)
        {
            // Detaches only from a previous, different rank, so its updates no longer redraw this
            // window.
            if (rank != newRank && rank != null)
            {
                rank.OnUpdate -= OnUpdateRank;
            }
            rank = newRank;

            // A null rank leaves no subscription and keeps the previously shown level text and
            // reward items.
            if (rank == null)
            {
                return;
            }
            rank.OnUpdate += OnUpdateRank;

            if (txtUserLevel != null)
            {
                txtUserLevel.text = newRank.Level.ToString();
            }

            // Direct cast: a rank that is not a ReferenceRank throws InvalidCastException here,
            // after the OnUpdate subscription has already been added.
            var refRank = (ReferenceRank)rank;
            rewards = refRank.Rewards;

            // Draws the bar right away instead of waiting for the first OnUpdate, then rebuilds
            // the reward list.
            OnUpdateRank();
            UpdateRewards();
        }

        /// <summary>
        /// Groups level 1 and every rank with a gem reward into consecutive RewardsInterval
        /// objects; an interval is stored whenever FillRank refuses the next rank.
        /// </summary>
        private void ExcludeRewardIntervals()
        {
            RewardsInterval currentInterval = null;
            var referenceRanks = ExtensionsBase.GetRefs<ReferenceRanks>(ReferenceType.Ranks).Items.Convert<ReferenceRank>();
            // Ascending level order is what makes intervals hold consecutive gem ranks from low to
            // high.
            referenceRanks.Sort((ReferenceRank p1, ReferenceRank p2) => p1.Level.CompareTo(p2.Level));

            foreach (var refRank in referenceRanks)
            {
                // Level 1 always seeds the first interval, whether or not it gives gems.
                if (refRank.Level == 1)
                {
                    if (currentInterval == null)
                    {
                        currentInterval = new RewardsInterval();
                    }
                    currentInterval.FillRank(refRank);
                }

                else if (refRank.Rewards != null)
                {
                    foreach (ReferencePrice item in refRank.Rewards.Items)
                    {
                        //Is have gem rewards
                        if (item.ResourceType == ReferenceType.Resources && item.ResourceId == "resources.gems")
                        {
                            if (currentInterval == null)
                            {
                                currentInterval = new RewardsInterval();
                            }

                            // When FillRank returns false, the current interval is stored under
                            // its level vector and a new one starts with this rank; Dictionary.Add
                            // throws if two intervals produce the same vector.
                            if (!currentInterval.FillRank(refRank))
                            {
                                if (rewardIntervals == null)
                                {
                                    rewardIntervals = new Dictionary<Vector4, RewardsInterval>();
                                }

                                rewardIntervals.Add(currentInterval.GetLevels(), currentInterval);

                                currentInterval = new RewardsInterval();
                                currentInterval.FillRank(refRank);
                            }
                        }
                    }
                }
            }

            // Stores the last, partly filled interval as well, but only if it received a start
            // rank.
            if (currentInterval.startRank != null)
            {
                if (rewardIntervals == null)
                {
                    rewardIntervals = new Dictionary<Vector4, RewardsInterval>();
                }

                rewardIntervals.Add(currentInterval.GetLevels(), currentInterval);
            }
        }

        /// <summary>
        /// Finds the interval whose level range contains the current level, scanning keys in
        /// dictionary enumeration order.
        /// </summary>
        private RewardsInterval GetCurrentInterval(IRank current)
        {
            float z = 0;
            var keyLast = Vector4.zero;
            foreach (var key in rewardIntervals.Keys)
            {
                // End level is the last nonzero component: the key (1, 5, 10, 0) gives z = 10, so
                // levels 1 to 10 match, while (12, 0, 0, 0) covers only level 12.
                z = (key.w == 0) ? ((key.z == 0) ? ((key.y == 0) ? key.x : key.y) : key.z) : key.w;
                keyLast = key;

                if (current.Level >= key.x && current.Level <= z)
                {
                    return rewardIntervals[key];
                }
            }

            // When no range contains the level, for example a level above every interval, the last
            // key enumerated is used; null comes back only when there are no keys.
            if (keyLast != Vector4.zero)
            {
                return rewardIntervals[keyLast];
            }

            return null;
        }

        /// <summary>
        /// Adds the clamped fraction of each existing step segment and divides by the segment
        /// count. Example: start 1, first 5, second 10, no third, level 7 gives segment one
        /// (7-1)/(5-1)=1.5, clamped to 1, and segment two (7-5)/(10-5)=0.4, so the result is 1.4/2
        /// = 0.7.
        /// </summary>
        private float GetFillAmount(RewardsInterval interval, IRank current)
        {
            float amount = 0;

            if (interval != null)
            {
                if (interval.firstStepRank != null)
                {
                    var p = GetIntervalPercent(interval.startRank.Level, current.Level, interval.firstStepRank.Level);
                    amount += NormalizeValue(p);
                }
                else
                {
                    // With no first step there is no segment to measure, so the bar shows full.
                    return 1;
                }

                if (interval.secondStepRank != null)
                {
                    var p = GetIntervalPercent(interval.firstStepRank.Level, current.Level, interval.secondStepRank.Level);
                    amount += NormalizeValue(p);
                }
                else
                {
                    // Only one segment exists, so its value needs no averaging.
                    return amount;
                }

                if (interval.thirdStepRank != null)
                {
                    var p = GetIntervalPercent(interval.secondStepRank.Level, current.Level, interval.thirdStepRank.Level);
                    amount += NormalizeValue(p);
                }
                else
                {
                    return amount / 2;
                }

                return amount / 3;
            }

            return 0;
        }

        /// <summary>
        /// Fraction of the way from begin_lv to end_lv; the inputs 1, 7 and 5 give 1.5, which
        /// callers clamp with NormalizeValue.
        /// </summary>
        private float GetIntervalPercent(float begin_lv, float cur_lv, float end_lv)
        {
            return (cur_lv - begin_lv) / (end_lv - begin_lv);
        }

        private void UpdateProgressImage(IRank current)
        {
            if (experienceProgress != null)
            {
                // The intervals are computed only once, on the first call; later calls reuse them.
                if (rewardIntervals == null)
                {
                    ExcludeRewardIntervals();
                }

                var currentInterval = GetCurrentInterval(current);

                if (currentInterval != null)
                {
                    if (txtStartLevel != null && currentInterval.startRank != null)
                    {
                        txtStartLevel.text = $"{"c_lv".Translate()} {currentInterval.startRank.Level}";
                    }

                    if (txtFirstStepLevel != null && currentInterval.firstStepRank != null)
                    {
                        // A step label's parent is shown only when the interval has that step; its
                        // got-marker turns on once the current level reaches the step's level.
                        txtFirstStepLevel.gameObject.transform.parent.gameObject.SetActive(true);
                        txtFirstStepLevel.text = $"{"c_lv".Translate()} {currentInterval.firstStepRank.Level}";
                        if (objGotText1 != null) objGotText1.SetActive(current.Level >= currentInterval.firstStepRank.Level);
                    }
                    else
                    {
                        txtFirstStepLevel.gameObject.transform.parent.gameObject.SetActive(false);
                    }

                    if (txtSecondStepLevel != null && currentInterval.secondStepRank != null)
                    {
                        txtSecondStepLevel.gameObject.transform.parent.gameObject.SetActive(true);
                        txtSecondStepLevel.text = $"{"c_lv".Translate()} {currentInterval.secondStepRank.Level}";
                        if (objGotText2 != null) objGotText2.SetActive(current.Level >= currentInterval.secondStepRank.Level);
                    }
                    else
                    {
                        txtSecondStepLevel.gameObject.transform.parent.gameObject.SetActive(false);
                    }

                    if (txtThirdStepLevel != null && currentInterval.thirdStepRank != null)
                    {
                        txtThirdStepLevel.gameObject.transform.parent.gameObject.SetActive(true);
                        txtThirdStepLevel.text = $"{"c_lv".Translate()} {currentInterval.thirdStepRank.Level}";
                        if (objGotText3 != null) objGotText3.SetActive(current.Level >= currentInterval.thirdStepRank.Level);
                    }
                    else
                    {
                        txtThirdStepLevel.gameObject.transform.parent.gameObject.SetActive(false);
                    }

                    // Clamps again even though each segment is already limited to the 0 to 1
                    // range.
                    experienceProgress.value = NormalizeValue(GetFillAmount(currentInterval, current));
                }
            }
        }

        /// <summary>
        /// Clamps to 0..1: 1.4 becomes 1 and -0.2 becomes 0.
        /// </summary>
        private float NormalizeValue(float value)
        {
            return value > 1 ? 1 : value < 0 ? 0 : value;
        }

        /// <summary>
        /// Replaces the reward views with one view per reward of the current rank.
        /// </summary>
        private void UpdateRewards()
        {
            if (rewards != null)
            {
                // Destroys the views from a previous rank first, so repeated updates don't stack
                // items in cntAwardItems.
                if (rewardItems != null)
                {
                    foreach (var item in rewardItems)
                    {
                        item.DestroySelf();
                    }
                    rewardItems.Clear();
                }
                else
                {
                    rewardItems = new List<IUIItem>();
                }

                Debug.LogErrorFormat("Level rewards: {0}", rewards.Items.Count);
                foreach (ReferencePrice reward in rewards.Items)
                {
                    // Only resource, slot and spawn rewards get a view; every other reward type is
                    // skipped.
                    if (reward.ResourceType == ReferenceType.Resources ||
                        reward.ResourceType == ReferenceType.Slots ||
                        reward.ResourceType == ReferenceType.Spawns)
                    {
                        rewardItems.Add(CreateRewardItem(reward));
                    }
                }
            }
        }

        private IUIItem CreateRewardItem(ReferencePrice reward)
        {
            return UIItemType.ItemLevelUpAward.Create(cntAwardItems, reward);
        }

        #region Action handlers
        /// <summary>
        /// Each rank update redraws the progress bar and step labels but not the reward list.
        /// </summary>
        private void OnUpdateRank()
        {
            UpdateProgressImage(rank);
        }
        #endregion Action handlers

        #region Monobehaviours

        protected override void Start()
        {
            base.Start();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (rank != null)
            {
                // Unsubscribes so that rank updates no longer call into a destroyed window.
                rank.OnUpdate -= OnUpdateRank;
            }
        }
        #endregion Monobehaviours
    }
}
