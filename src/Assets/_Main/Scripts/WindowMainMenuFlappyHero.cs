/*
 * Runs the main menu window. The start button raises ToBattle, and the build button plays a
 * ping-pong scale tween that then upgrades the tower. UpdateData shows either the upgrade cost or
 * the gold still missing. Gold and tower data are fetched on first use, and UpdateData subscribes
 * itself to their change events, so the display refreshes on any change until OnDestroy
 * unsubscribes. A daily-bonus check runs when UpdateDaily arrives.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyreLor.UI;

namespace CyreLor.ANIMAL
{
    public class WindowMainMenuFlappyHero : Window
    {
        [SerializeField] private Button getADSGoldButton;

        [SerializeField] private string dataADSActionId = "ads.get_gold";
        [SerializeField] private string dataTowerId = "towers.main";

        [SerializeField] private string goldResourceID = "resources.gold";
        [SerializeField] private string dailyLongsId = "longs.daily";
        [SerializeField] private string dailyDatesBeforeId = "longs.daily.days";

        [SerializeField] private Button gameStart;

        [SerializeField] private Button buildButton;
        [SerializeField] private RectTransform buildInCaptionPlacer;
        [SerializeField] private TextMeshProUGUI adsAmountText;
        [SerializeField] private TextMeshProUGUI buildInAmountText;
        [SerializeField] private TextMeshProUGUI buildCostAmountText;
        DataLong dailyCurrent;
        DataLong dailyDaysBefore;
        [SerializeField] private RateUsHelperHero rateUsHelper;
        DataResource dataGold;
        DataTowerHero dataTower;

        private void OnStartGameClick()
        {
            UI.Event(Message.ToBattle);
        }

        private void OnTweenBuildButton()
        {
            // OnBuildClick is given to the tween as its callback, so the upgrade runs from the
            // tween rather than directly on the click.
            buildButton.transform.TweenScale(OnBuildClick, TweenMode.PingPong);
        }
        private void OnBuildClick()
        {
            dataTower.Upgrade(Payer);
        }


        protected override void Awake()
        {
            base.Awake();

            if (buildButton != null)
            {
                buildButton.onClick.AddListener(OnTweenBuildButton);
            }
            if (gameStart != null)
            {
                gameStart.onClick.AddListener(OnStartGameClick);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (dataTower != null)
            {
                dataTower.OnChangedItem -= UpdateData;
            }
            if (dataGold != null)
            {
                dataGold.OnChangedItem -= UpdateData;
            }

        }
        /// <summary>
        /// Refreshes each time the window is shown, as well as from Start and from change events.
        /// </summary>
        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            UpdateData();
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            if (message == Message.UpdateDaily)
            {
                // Both stored values are looked up once and then reused.
                if (dailyCurrent == null)
                {
                    dailyCurrent = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, dailyLongsId);
                }
                if (dailyDaysBefore == null)
                {
                    dailyDaysBefore = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, dailyDatesBeforeId);
                }
                // The day of the year is compared with the stored value: a stored 40 on the 41st
                // day of the year requests the daily bonus page, passing Base.
                if (DateTime.Now.DayOfYear != dailyDaysBefore.Value)
                {
                    UI.Reaction(Message.RequestPage, Page.DailyBonus, Page.Base);
                }
            }
        }

        protected override void Start()
        {
            base.Start();
            UpdateData();
        }

        private void UpdateData()
        {
            // Subscribing only on the first fetch keeps UpdateData from being added to the event
            // more than once.
            if (dataGold == null)
            {
                dataGold = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, goldResourceID);
                if (dataGold != null)
                {
                    dataGold.OnChangedItem += UpdateData;
                }
            }
            if (dataTower == null)
            {
                dataTower = ExtensionsBase.GetData<DataTowerHero>(ReferenceType.Towers, dataTowerId);
                if (dataTower != null)
                {
                    dataTower.OnChangedItem += UpdateData;
                }
            }
            // At max grade, both the build button and the missing-gold caption are hidden.
            if (!dataTower.Max)
            {
                // Price.Check with the payer decides between showing the build button and showing
                // the missing-gold caption.
                if (dataTower.CurrentGrade.Price.Check(Payer))
                {
                    if (buildCostAmountText != null)
                    {
                        buildCostAmountText.text = dataTower.CurrentGrade.Price.GetAmount(Payer).ToString();
                    }
                    buildButton.gameObject.SetActive(true);
                    buildInCaptionPlacer.gameObject.SetActive(false);
                }
                else
                {
                    if (buildInAmountText != null)
                    {
                        // Shows how much gold is still needed: a price of 150 with 100 gold shows
                        // 50.
                        buildInAmountText.text = (dataTower.CurrentGrade.Price.GetAmount(Payer) - dataGold.Value).ToString();
                    }
                    buildButton.gameObject.SetActive(false);
                    buildInCaptionPlacer.gameObject.SetActive(true);
                }
            }
            else
            {
                buildButton.gameObject.SetActive(false);
                buildInCaptionPlacer.gameObject.SetActive(false);
            }
            // The rate-us helper is initialised again on every refresh.
            rateUsHelper.Init(Payer);
        }
    }
}
