/*
 * Shows the player's current points, best points, farm name, level, stars and a progress slider,
 * and keeps each display in step with a data object looked up by a configurable id. Each data
 * property fetches its object on first read and subscribes the matching Update method to its
 * OnChangedItem event. The UpdateData call in Start therefore both fills the displays and starts
 * change tracking. Awake registers the panel as a UI subscriber. Reaction then shows or hides the
 * current-points and best-points areas by page, and hides the whole panel on pause or hide
 * messages. OnDestroy removes every handler that was attached.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyreLor.ATTRIBUTES;
using CyreLor.UI;

namespace CyreLor.ANIMAL
{
    public class PanelStatesAnimal : UIBase, ISubscriber
    {
        /// <summary>
        /// Containers switched on and off as a whole by Reaction, separate from the text fields
        /// they hold.
        /// </summary>
        [SerializeField]
        private RectTransform curPointsPlace;
        [SerializeField]
        private RectTransform bestPointsPlace;
        [SerializeField]
        private RectTransform farmNamePlace;
        [SerializeField]
        private RectTransform progressPlace;

        [SerializeField]
        private TextMeshProUGUI curPoints;
        [SerializeField]
        private TextMeshProUGUI bestPoints;
        [SerializeField]
        private TextMeshProUGUI farmNameCaption;
        [SerializeField]
        private TextMeshProUGUI levelCaption;
        [SerializeField]
        private TextMeshProUGUI starsCaption;
        [SerializeField]
        private Slider progressSlider;

        /// <summary>
        /// Lookup ids passed to ExtensionsBase.GetData; the ReferenceSelector attribute names which
        /// data category each id belongs to.
        /// </summary>
        [SerializeField]
        [ReferenceSelector(ReferenceType.Resources)]
        private string pintsResourceId = "resources.points";
        [SerializeField]
        [ReferenceSelector(ReferenceType.Longs)]
        private string bestPpintsLongsId = "longs.bestPoints";
        [SerializeField]
        [ReferenceSelector(ReferenceType.Longs)]
        private string progressLongsId = "longs.progress";
        [SerializeField]
        [ReferenceSelector(ReferenceType.Resources)]
        private string starsResourceId = "resources.stars";
        [SerializeField]
        [ReferenceSelector(ReferenceType.Longs)]
        private string levelLongsDataId = "longs.level";
        [SerializeField]
        [ReferenceSelector(ReferenceType.Strings)]
        private string farmNameStringsDataId = "strings.farmName";

        /// <summary>
        /// Cached data objects, null until the matching property is first read and the lookup
        /// succeeds.
        /// </summary>
        private DataResource pointsData;
        private DataLong bestPointsData;
        private DataLong progressData;
        private DataResource starsData;
        private DataLong levelData;
        private DataString farmNameData;

        public DataResource PointsData
        {
            get
            {
                // If the lookup returns null, nothing is cached and the next read tries again, so
                // a handler is attached once, on the first successful fetch.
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
        public DataLong ProgressData
        {
            get
            {
                if (progressData == null)
                {
                    progressData = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, progressLongsId);
                    if (progressData != null)
                    {
                        progressData.OnChangedItem += UpdateProgress;
                    }
                }
                return progressData;
            }
        }
        public DataResource StarsData
        {
            get
            {
                if (starsData == null)
                {
                    starsData = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, starsResourceId);
                    if (starsData != null)
                    {
                        starsData.OnChangedItem += UpdateStars;
                    }
                }
                return starsData;
            }
        }
        public DataLong LevelData
        {
            get
            {
                if (levelData == null)
                {
                    levelData = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, levelLongsDataId);
                    if (levelData != null)
                    {
                        levelData.OnChangedItem += UpdateLevel;
                    }
                }
                return levelData;
            }
        }

        public DataString FarmNameData
        {
            get
            {
                if (farmNameData == null)
                {
                    farmNameData = ExtensionsBase.GetData<DataString>(ReferenceType.Strings, farmNameStringsDataId);
                    if (farmNameData != null)
                    {
                        farmNameData.OnChangedItem += UpdateName;
                    }
                }
                return farmNameData;
            }
        }

        /// <summary>
        /// Reading each property here is what triggers the lookups and subscriptions, so the
        /// displays only track changes after Start.
        /// </summary>
        protected void Start()
        {
            UpdateData();
        }
        private void OnDestroy()
        {
            // Each check reads the backing field, so a lookup that never succeeded is not started
            // during destruction just to unsubscribe from it.
            if (pointsData != null)
            {
                PointsData.OnChangedItem -= UpdateCurrent;
            }
            if (bestPointsData != null)
            {
                BestPointsData.OnChangedItem -= UpdateBest;
            }
            if(progressData != null)
            {
                ProgressData.OnChangedItem -= UpdateProgress;
            }
            if(starsData != null)
            {
                StarsData.OnChangedItem -= UpdateStars;
            }
            if (levelData != null)
            {
                LevelData.OnChangedItem -= UpdateLevel;
            }
            if(farmNameData != null)
            {
                FarmNameData.OnChangedItem -= UpdateName;
            }
            // The UI registry may already be gone when the scene is torn down, so removal only
            // happens if it exists.
            if (ExtensionsBase.Exists(StaticType.UI))
            {
                ExtensionsBase.RemoveSubscriber(StaticType.UI, this);
            }
        }
        protected override void Awake()
        {
            base.Awake();
            // Registered in Awake, before Start, so page and battle messages can arrive before the
            // data is first shown.
            ExtensionsBase.AddSubscriber(StaticType.UI, this);
        }

        /// <summary>
        /// Every display is refreshed from its current value here. Later changes arrive one at a
        /// time through the event handlers.
        /// </summary>
        private void UpdateData()
        {
            UpdateBest();
            UpdateCurrent();
            UpdateStars();
            UpdateName();
            UpdateLevel();
            UpdateProgress();
        }

        private void UpdateProgress()
        {
            if (progressSlider != null && ProgressData != null)
            {
                // The long value is cast to float for the slider. Unity's Slider clamps it to its
                // own min and max.
                progressSlider.value = (float)ProgressData.Value;
            }
        }
        private void UpdateLevel()
        {
            if ( levelCaption != null && LevelData != null)
            {
                levelCaption.text = LevelData.Value.ToString();
                // Animates the caption's scale between Vector3.one and 1.3 times that in PingPong
                // mode so the change stands out.
                levelCaption.transform.TweenScale(null, Vector3.one, Vector3.one * 1.3f, 0.05f, TweenMode.PingPong, 1);
            }
        }
        private void UpdateName()
        {
            if ( farmNameCaption != null && FarmNameData != null)
            {
                farmNameCaption.text = FarmNameData.Value;
                farmNameCaption.transform.TweenScale(null, Vector3.one, Vector3.one * 1.3f, 0.05f, TweenMode.PingPong, 1);
            }
        }
        private void UpdateBest()
        {
            if (bestPoints != null && BestPointsData != null)
            {
                bestPoints.text = BestPointsData.Value.ToString();
                bestPoints.transform.TweenScale(null, Vector3.one, Vector3.one * 1.3f, 0.05f, TweenMode.PingPong, 1);
            }
        }

        /// <summary>
        /// Unlike the other updates, this one has no scale tween, so frequent point changes only
        /// rewrite the text.
        /// </summary>
        private void UpdateCurrent()
        {
            if (curPoints != null && PointsData != null)
            {
                curPoints.text = PointsData.Value.ToString();
            }
        }

        private void UpdateStars()
        {
            if (starsCaption != null && StarsData != null)
            {
                // Stars go through ToFormatNumber, while the points and level use plain ToString.
                starsCaption.text = StarsData.Value.ToFormatNumber();
                starsCaption.transform.TweenScale(null, Vector3.one, Vector3.one * 1.3f, 0.05f, TweenMode.PingPong, 1);
            }
        }

        /// <summary>
        /// Setting Description renames the GameObject. Reading it returns that name with a
        /// "[PanelStates] " prefix.
        /// </summary>
        public virtual string Description
        {
            get => "[PanelStates] " + name;
            set { name = value; }
        }

        /// <summary>
        /// Handles messages from the UI registry. Messages not listed here leave the panel
        /// unchanged.
        /// </summary>
        public virtual void Reaction(Message message, params object[] parameters)
        {
            switch (message)
            {
                case Message.ToBattle:
                    // Entering battle always shows the current points and hides the best points,
                    // whatever page was active.
                    curPointsPlace.gameObject.SetActive(true);
                    bestPointsPlace.gameObject.SetActive(false);
                    break;
                case Message.SetPage:
                    // The page is read from parameter 0. Page.None keeps the previous visibility.
                    Page page = parameters.Get<Page>(0);
                    if (page != Page.None)
                    {
                        // For example, Page.NewThing or Page.ComboInfo shows both areas,
                        // Page.Battle shows only current points, and any other page shows only
                        // best points.
                        curPointsPlace.gameObject.SetActive(page == Page.Battle || page == Page.BattleContinue || page == Page.NewThing || page == Page.ComboInfo);
                        bestPointsPlace.gameObject.SetActive(page != Page.Battle && page != Page.BattleContinue);
                    }
                    break;
                case Message.PauseGame:
                    // PauseGame reads its flag from parameter 1, while HidePanels uses parameter
                    // 0. Deactivating the panel does not remove its data subscriptions.
                    bool isShow = parameters.Get<bool>(1);
                    gameObject.SetActive(!isShow);
                    break;
                case Message.HidePanels:
                    bool hide = parameters.Get<bool>(0);
                    gameObject.SetActive(!hide);
                    break;
            }
        }
    }
}
