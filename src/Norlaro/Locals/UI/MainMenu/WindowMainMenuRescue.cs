/*
 * Rescue main menu window. Its start and next buttons both send ToBattle to the UI, the upgrade
 * button plays a scale tween, and the rate-us helper is set up again whenever data refreshes. Four
 * data items are fetched lazily through properties that hook UpdateData into their change events
 * on first access, and OnDestroy unhooks only those already fetched. AfterShow uses its first
 * parameter to pick whether start or next is visible.
 */
using CyreLor;
using CyreLor.ATTRIBUTES;
using CyreLor.UI;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace CyreLor.ANIMAL
{
    public class WindowMainMenuRescue : Window
    {
        [SerializeField]
        [ReferenceSelector(ReferenceType.Purchases)]
        private string dataADSFreeId = "ads.get_free";
        [SerializeField]
        [ReferenceSelector(ReferenceType.Resources)]
        private string dataPointsId = "resources.points";
        [SerializeField]
        [ReferenceSelector(ReferenceType.Resources)]
        private string dataStarsId = "resources.stars";
        [SerializeField]
        [ReferenceSelector(ReferenceType.FarmRescue)]
        private string dataFarmId = "farm.main";
        [SerializeField]
        private TextMeshProUGUI rescueCaption;
        [SerializeField]
        private Button getADSFreeButton;
        [SerializeField]
        private Button leaderboardButton;
        [SerializeField]
        private Button settingsButton;
        [SerializeField]
        private Button gameStart;
        [SerializeField]
        private Button gameNext;
        [SerializeField]
        private Button upgradeFarmButton;
        [SerializeField]
        private TextMeshProUGUI farmPriceCaption;
        [SerializeField]
        private Image upgradeButtonBGImage;
        [SerializeField]
        private Image upgradeButtonImage;

        [SerializeField]
        private RateUsHelperHero rateUsHelper;

        #region INTERNAL PROPERTIES

        /// <summary>
        /// Cached results of the lazy properties below. A null result is looked up again on the
        /// next access, while a found object is kept and later id changes are ignored.
        /// </summary>
        private DataPurchase getADSFreeData;
        private DataResource pointsData;
        private DataResource starsData;
        private Data farmData;

        public DataPurchase GetADSFreeData
        {
            get
            {
                // Fetching and subscribing happen together, so UpdateData is added once per found
                // object rather than once per access.
                if (getADSFreeData == null)
                {
                    getADSFreeData = ExtensionsBase.GetData<DataPurchase>(ReferenceType.Resources, dataADSFreeId);
                    if (getADSFreeData != null)
                    {
                        getADSFreeData.OnChangedItem += UpdateData;
                    }
                }
                return getADSFreeData;
            }
        }
        public DataResource PointsData
        {
            get
            {
                if (pointsData == null)
                {
                    pointsData = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, dataPointsId);
                    if (pointsData != null)
                    {
                        pointsData.OnChangedItem += UpdateData;
                    }
                }
                return pointsData;
            }
        }
        public DataResource StarsData
        {
            get
            {
                if (starsData == null)
                {
                    starsData = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, dataStarsId);
                    if (starsData != null)
                    {
                        starsData.OnChangedItem += UpdateData;
                    }
                }
                return starsData;
            }
        }

        public Data FarmData
        {
            get
            {
                if (farmData == null)
                {
                    farmData = ExtensionsBase.GetData<Data>(ReferenceType.Resources, dataFarmId);
                    if (farmData != null)
                    {
                        farmData.OnChangedItem += UpdateData;
                    }
                }
                return farmData;
            }
        }

        #endregion

        private void OnStartGameClick()
        {
            // Sent through the UI static rather than this window; gameNext is wired to the same
            // handler, so both buttons start a battle.
            ExtensionsBase.Event(StaticType.UI, Message.ToBattle);
        }

        private void OnTweenUpgradeButton()
        {
            // Plays one ping-pong scale on the button and hands OnUpgradeClick to the tween
            // instead of calling it directly.
            upgradeFarmButton.transform.TweenScale(OnUpgradeClick, TweenMode.PingPong, 1);
        }

        private void OnUpgradeClick()
        {
        }

        protected override void Awake()
        {
            base.Awake();

            if (upgradeFarmButton != null)
            {
                // Listeners are added in Awake and only when the button is assigned, so an empty
                // slot just leaves that action out.
                upgradeFarmButton.onClick.AddListener(OnTweenUpgradeButton);
            }
            if(gameStart != null)
            {
                gameStart.onClick.AddListener(OnStartGameClick);
            }

            if (gameNext != null)
            {
                gameNext.onClick.AddListener(OnStartGameClick);
            }
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Tests the backing field rather than the property, so an item that was never fetched
            // is not looked up just to unsubscribe; inside the check, the property returns the
            // cached object.
            if (farmData != null)
            {
                FarmData.OnChangedItem -= UpdateData;
            }
            if (pointsData != null)
            {
                PointsData.OnChangedItem -= UpdateData;
            }
            if(starsData != null)
            {
                StarsData.OnChangedItem -= UpdateData;
            }
            if (getADSFreeData != null)
            {
                GetADSFreeData.OnChangedItem -= UpdateData;
            }
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            // Parameter 0 set to true hides start and, through the next line, shows next; false
            // gives the reverse, so exactly one of them is active.
            gameStart.gameObject.SetActive(!parameters.Get<bool>(0));
            gameNext.gameObject.SetActive(!gameStart.gameObject.activeSelf);
            UpdateData();
        }

        protected override void Start()
        {
            base.Start();

            // The window shows itself at start only when the UI static exists, with start visible,
            // next hidden and the data refreshed first.
            if (ExtensionsBase.Exists(StaticType.UI))
            {
                gameStart.gameObject.SetActive(true);
                gameNext.gameObject.SetActive(false);
                UpdateData();
                Show();

            }
        }

        private void UpdateData()
        {
            // Called from AfterShow, from Start and from each subscribed change event, so any
            // change to a fetched data item sets up the rate-us helper again.
            rateUsHelper.Init(Payer);           
        }
    }
}
