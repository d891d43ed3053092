/*
 * Keeps three labels in step with profile data: the current score, the best score and the gold
 * amount. Start looks up each data object by its configured id, subscribes a label update to its
 * OnChangedItem event, and then refreshes all three once. OnDestroy removes the same
 * subscriptions. Each update writes the value as text and plays a scale tween on the label.
 */
using CyreLor.UI;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;

namespace CyreLor.HERO
{
    public class PanelStates : UIBase
    {
        /// <summary>
        /// These ids are used with GetData under ReferenceType.Longs or ReferenceType.Resources, so
        /// changing them in the inspector changes which stored values the labels follow.
        /// </summary>
        [SerializeField]
        private string curPintsLongsId = "longs.score";
        
        [SerializeField]
        private string bestPintsLongsId = "longs.score.best";

        [SerializeField]
        private string resourceGoldId = "resources.gold";

        [SerializeField]
        private TextMeshProUGUI curPoints;

        [SerializeField]
        private TextMeshProUGUI bestPoints;

        [SerializeField]
        private TextMeshProUGUI goldAmount;

        private DataLong curPointsData;
        private DataLong bestPointsData;

        private DataResource goldAmountData;
        protected void Start()
        {
            // Lookup and subscription happen only while the field is still null, so each handler
            // is attached at most once per data object.
            if (curPointsData == null)
            {
                curPointsData = GetData<DataLong>(ReferenceType.Longs, curPintsLongsId);
                if (curPointsData != null)
                {
                    curPointsData.OnChangedItem += UpdateCurrent;
                }
            }
            
            if (bestPointsData == null)
            {
                bestPointsData = GetData<DataLong>(ReferenceType.Longs, bestPintsLongsId);
                if (bestPointsData != null)
                {
                    bestPointsData.OnChangedItem += UpdateBest;
                }
            }

            if (goldAmountData == null)
            {
                goldAmountData = GetData<DataResource>(ReferenceType.Resources, resourceGoldId);
                if (goldAmountData != null)
                {
                    goldAmountData.OnChangedItem += UpdateGold;
                }
            }
            UpdateData();
        }

        private void OnDestroy()
        {
            // Unsubscribing stops the data objects from calling back into this destroyed component
            // when their values change later.
            if (curPointsData != null)
            {
                curPointsData.OnChangedItem -= UpdateCurrent;
            }
            
            if (bestPointsData != null)
            {
                bestPointsData.OnChangedItem -= UpdateBest;
            }

            if (goldAmountData != null)
            {
                goldAmountData.OnChangedItem -= UpdateGold;
            }
        }

        private void UpdateData()
        {
            UpdateBest();
            UpdateCurrent();
            UpdateGold();
        }

        private void UpdateBest()
        {
            if (bestPoints != null)
            {
                bestPoints.text = bestPointsData.Value.ToString();
                bestPoints.transform.TweenScale();
            }
        }

        private void UpdateGold()
        {
            if (goldAmount != null)
            {
                goldAmount.text = goldAmountData.Value.ToString();
                goldAmount.transform.TweenScale();
            }
        }

        private void UpdateCurrent()
        {
            if (curPoints != null)
            {
                curPoints.text = curPointsData.Value.ToString();
                // Tweens already running on this label are stopped before a new one starts,
                // because the current score can change many times in a row; the other two labels
                // skip this step.
                curPoints.transform.StopAllTweens();
                curPoints.transform.TweenScale();
            }
        }
    }
}
