/*
 * End-of-game window showing current and best points, a revive countdown and an optional revive
 * button. The points data and best-points data are looked up by id on first access through their
 * properties, which also subscribe UpdateCurrent and UpdateBest to changes. AfterShow sets the
 * revive button from its first parameter, restarts the countdown and draws both values; that first
 * draw is what triggers the lookups.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CyreLor.ATTRIBUTES;
using TMPro;

namespace CyreLor.UI
{
    public class WindowEndGameRescue : Window
    {
        [SerializeField] private float timeForRevive = 9f;

        [SerializeField] private TextMeshProUGUI curPoints;
        [SerializeField] private TextMeshProUGUI bestPoints;
        [SerializeField] private TextMeshProUGUI reviveTimeText;

        [SerializeField] [ReferenceSelector(ReferenceType.Resources)] private string pintsResourceId = "resources.points";
        [SerializeField] [ReferenceSelector(ReferenceType.Longs)] private string bestPpintsLongsId = "longs.bestPoints";

        [SerializeField] private RectTransform reviveButtonPlacer;

        private Coroutine reviveTimecounter;

        private DataResource pointsData;

        public DataResource PointsData
        {
            get
            {
                if (pointsData == null)
                {
                    pointsData = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, pintsResourceId);
                    if (pointsData != null)
                    {
                        pointsData.OnChangedItem += UpdateCurrent;
                    }
                }
               
                return pointsData;
            }
            
        }

        private DataLong bestPointsData;

        public DataLong BestPointsData
        {
            get
            {
                if (bestPointsData == null)
                {
                    bestPointsData = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, bestPpintsLongsId);

                    if (bestPointsData != null)
                    {
                        bestPointsData.OnChangedItem += UpdateBest;
                    }
                }
                return bestPointsData;
            }
            
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            bool enableReviveButton = parameters.Get<bool>(0);
            reviveButtonPlacer.gameObject.SetActive(enableReviveButton);

            // Stopping the running countdown before starting a new one keeps a repeated show from
            // leaving two coroutines writing the same text.
            if(reviveTimecounter != null)
            {
                StopCoroutine(reviveTimecounter);
            }
            reviveTimecounter = StartCoroutine(TimeCounter());
            UpdateCurrent();
            UpdateBest();
        }

        private IEnumerator TimeCounter()
        {
            // With timeForRevive at 9, the text shows 9, 8 and so on down to 0, one step per
            // second. The loop ends one second after 0, when timer reaches -1.
            float timer = timeForRevive;

            while (timer >= 0f)
            {
                reviveTimeText.text = timer.ToString();
                yield return new WaitForSeconds(1f);
                timer -= 1f;
            }
        }

        private void UpdateBest()
        {
            if(bestPoints != null && BestPointsData != null)
            {
                bestPoints.text = BestPointsData.Value.ToString();
                // Each change of the best value pulses the text from scale 1 to 1.3 and back, with
                // a 0.05 duration argument.
                bestPoints.transform.TweenScale(null, Vector3.one, Vector3.one * 1.3f, 0.05f, TweenMode.PingPong, 1);
            }
        }

        private void UpdateCurrent()
        {
            // Reading PointsData here does the lookup and subscription if they have not happened
            // yet.
            if (curPoints != null && PointsData != null)
            {
                curPoints.text = PointsData.Value.ToString();
            }
        }
    }
}
