/*
 * Lists daily quests and achievements in two placers. AfterShow fetches quest data, quest
 * references and resources once and caches them. It also subscribes UpdateBonuses to the quest
 * collection's change event, sets the player panel's shop filter, refreshes the list and scrolls
 * to the top. AfterHide and OnDestroy remove that subscription. UpdateBonuses creates the quest
 * views through CheckAndCreate and hides the daily section once every daily quest is collected.
 */
using System.Collections.Generic;
using CyreLor.UI;
using TMPro;
using UnityEngine;

namespace CyreLor
{
    public class WindowQuestsMergeGame : Window
    {
        #region Components
        [SerializeField]
        private UnityEngine.UI.ScrollRect scroller = null;
        [SerializeField]
        private RectTransform ctrDailyQuestsPlacer = null;
        [SerializeField]
        private RectTransform ctrAchievmentsPlacer = null;
        [SerializeField]
        private GameObject objDailyContainer = null;
        #endregion Components
        #region Collections

        private ReferenceQuests referenceQuests = null;
        private DataQuests dataQuests = null;
        private DataResources dataResources = null;

        /// <summary>
        /// Views keyed by their quest data; the daily one also serves to count collected daily
        /// quests.
        /// </summary>
        Dictionary<DataQuest, ItemQuestMergeGames> daylyItems = null;
        Dictionary<DataQuest, ItemQuestMergeGames> achieveItems = null;
        #endregion Collections

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            if (dataQuests == null)
            {
                // Cached after the first successful lookup, so later shows reuse the same objects.
                dataQuests = ExtensionsBase.GetDatas<DataQuests>(ReferenceType.Quests);
            }

            if (dataQuests != null)
            {
                // Paired with the removal in AfterHide, so quest changes refresh the window only
                // while it is shown.
                dataQuests.OnChangedCollection += UpdateBonuses;
            }

            if (referenceQuests == null)
            {
                referenceQuests = ExtensionsBase.GetRefs<ReferenceQuests>(ReferenceType.Quests);
            }

            if (dataResources == null)
            {
                dataResources = ExtensionsBase.GetDatas<DataResources>(ReferenceType.Resources);
            }

            // dataResources is used without a null check, so the resources lookup must succeed.
            PanelPlayer.Instance.Set(dataResources.Reference.FilterShops);

            UpdateBonuses();
            // 1 is the top of a ScrollRect's vertical range, so each show starts at the first
            // quests.
            scroller.verticalNormalizedPosition = 1;
        }

        protected override void AfterHide(params object[] parameters)
        {
            base.AfterHide(parameters);

            if (dataQuests != null)
            {
                dataQuests.OnChangedCollection -= UpdateBonuses;
            }
        }

        private void CheckAndCreate()
        {
            if (referenceQuests != null)
            {
                // Views are created only while a dictionary is still null; once both exist, later
                // calls keep the existing views and only the daily check runs.
                if (achieveItems == null || daylyItems == null)
                {
                    if (achieveItems == null)
                    {
                        achieveItems = new Dictionary<DataQuest, ItemQuestMergeGames>();
                    }
                    else
                    {
                        // Reached when only this dictionary already exists: its views are
                        // destroyed before everything is recreated.
                        foreach (var key in achieveItems.Keys)
                        {
                            achieveItems[key].DestroySelf();
                        }
                    }

                    if (daylyItems == null)
                    {
                        daylyItems = new Dictionary<DataQuest, ItemQuestMergeGames>();
                    }
                    else
                    {
                        foreach (var key in daylyItems.Keys)
                        {
                            daylyItems[key].DestroySelf();
                        }
                    }

                    // ItemsSorted decides display order; quests of other sections get no view, and
                    // quests without data are only logged.
                    foreach (var rf in referenceQuests.ItemsSorted)
                    {
                        var refer = (ReferenceQuest)rf;

                        var data = (DataQuest)refer.Data;
                        if (data == null)
                        {
                            Debug.LogErrorFormat("{0} data is null! ", rf.Id);
                        }
                        else
                        {
                            //daily quests
                            if (refer.Section == QuestSection.Daily)
                            {
                                // The indexer overwrites rather than throws if the same data
                                // appears twice.
                                daylyItems[data] = UIItemType.ItemQuestView.Create<ItemQuestMergeGames>(ctrDailyQuestsPlacer, data);
                            }

                            //achievements
                            else if (refer.Section == QuestSection.Achievements)
                            {
                                achieveItems[data] = UIItemType.ItemQuestView.Create<ItemQuestMergeGames>(ctrAchievmentsPlacer, data);
                            }
                        }
                    }
                }
            }
        }

        public void UpdateBonuses()
        {
            // Nothing is built until quest data is available.
            if (dataQuests == null) return;
            CheckAndCreate();

            if (daylyItems != null)
            {
                var completeItems = 0;
                foreach (var key in daylyItems.Keys)
                {
                    if (key.State == QuestState.Collected)
                    {
                        completeItems++;
                    }
                }

                // Example: three daily quests with all three collected gives 3 < 3, which is
                // false, so the daily container hides; with no daily quests, 0 < 0 also hides it.
                objDailyContainer.SetActive(completeItems < daylyItems.Count);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (dataQuests != null)
            {
                dataQuests.OnChangedCollection -= UpdateBonuses;
            }
        }
    }
}
