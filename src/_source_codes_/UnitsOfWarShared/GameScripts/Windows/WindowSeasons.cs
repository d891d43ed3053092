/*
 * Runs a season picker window. The arrow buttons cycle through the DataSeasons list with
 * wraparound, and the name, price and buy-or-play choice are redrawn for the selected season. Each
 * button click first plays a scale tween, and the tween's callback carries out the action. On
 * every show the selection returns to seasons.Current. Every change of selection, and hiding the
 * window, raises a SelectItem event carrying the season's reference order. Buying goes through the
 * season's DataPurchase. Once a season is Bought, the play button, which raises ToBattle, is shown
 * in place of the buy button.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CyreLor;
using CyreLor.UI;

namespace CyreLor.CROWD
{
    public class WindowSeasons : Window
    {
        [SerializeField] Button leftArrow;
        [SerializeField] Button rightArrow;
        [SerializeField] Button playButton;
        [SerializeField] Button buyButton;

        [SerializeField] TextMeshProUGUI seasonNameText;
        [SerializeField] TextMeshProUGUI seasonCostText;

        /// <summary>
        /// Fetched on the first show and kept for later shows. It is null until then, which is why
        /// AfterHide checks it.
        /// </summary>
        private DataSeasons seasons;

        /// <summary>
        /// Position of selectedSeason within seasons.Items. The arrow handlers keep it in
        /// 0..Count-1.
        /// </summary>
        private int seasonNumber;
        private DataSeason selectedSeason;

        private void TweenRightArrowButton()
        {
            rightArrow.transform.TweenScale(OnRightArrowClick);
        }

        private void OnRightArrowClick()
        {
            seasonNumber++;

            // Wraps past the end: with 3 seasons, index 2 steps to 3, which resets to 0.
            if (seasonNumber >= seasons.Items.Count)
            {
                seasonNumber = 0;
            }

            selectedSeason = (DataSeason)seasons.Items[seasonNumber];

            // Announces the new selection by its Reference.Order, then redraws the labels and
            // buttons.
            Event(Message.SelectItem, ReferenceType.Seasons, selectedSeason.Reference.Order);
            UpdateData();

        }

        private void TweenLeftArrowButton()
        {
            leftArrow.transform.TweenScale(OnLeftArrowClick);
        }

        private void OnLeftArrowClick()
        {
            seasonNumber--;

            // Wraps below zero: with 3 seasons, index 0 steps to -1, which becomes 2.
            if (seasonNumber < 0)
            {
                seasonNumber = (seasons.Items.Count - 1);
            }

            selectedSeason = (DataSeason)seasons.Items[seasonNumber];

            Debug.Log("WindowSeason select: " + seasons.Current.ReferenceId);

            Event(Message.SelectItem, ReferenceType.Seasons, selectedSeason.Reference.Order);

            UpdateData();
        }

        private void TweenBuyButton()
        {
            buyButton.transform.TweenScale(OnBuyClick);
        }

        private void OnBuyClick()
        {
            // The redraw afterwards swaps buy for play if the purchase has marked the season as
            // Bought.
            selectedSeason.DataPurchase.Buy();
            UpdateData();
        }

        private void TweenPlayButton()
        {
            playButton.transform.TweenScale(OnPlayClick);
        }

        private void OnPlayClick()
        {
            Event(Message.ToBattle);
            UpdateData();
        }

        protected override void Awake()
        {
            base.Awake();

            // Listeners are attached only for buttons assigned in the inspector. Each click goes
            // to a Tween method rather than straight to the action.
            if (leftArrow != null)
            {
                leftArrow.onClick.AddListener(TweenLeftArrowButton);
            }

            if (rightArrow != null)
            {
                rightArrow.onClick.AddListener(TweenRightArrowButton);
            }

            if (playButton != null)
            {
                playButton.onClick.AddListener(TweenPlayButton);
            }

            if (buyButton != null)
            {
                buyButton.onClick.AddListener(TweenBuyButton);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void AfterHide(params object[] parameters)
        {
            base.AfterHide(parameters);

            // Re-announces seasons.Current, replacing whichever season the arrows last announced.
            if (seasons != null)
            {
                Event(Message.SelectItem, ReferenceType.Seasons, seasons.Current.Reference.Order);
            }
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            // The season list is fetched once per window instance and reused on later shows.
            if (seasons == null)
            {
                seasons = this.GetDatas<DataSeasons>(ReferenceType.Seasons);
                Debug.Log("seasons count = " + seasons.Items.Count);

                foreach (var item in seasons.Items)
                {
                    Debug.Log("*" + item.ReferenceId);
                }
            }

            // Every show starts again from the current season, and seasonNumber is found from that
            // season's position in Items.
            selectedSeason = seasons.Current;
            seasonNumber = seasons.Items.IndexOf(selectedSeason);
            Event(Message.SelectItem, ReferenceType.Seasons, seasons.Current.Reference.Order);
            UpdateData();
        }

        private void UpdateData()
        {
            if (seasonNameText != null)
            {
                seasonNameText.text = selectedSeason.Reference.Name.Translate();
            }

            if (seasonCostText != null)
            {
                seasonCostText.text = selectedSeason.GetFullPrice();
            }

            // Exactly one of play and buy is visible: play for a bought season, buy otherwise.
            if (selectedSeason.Bought)
            {
                playButton.gameObject.SetActive(true);
                buyButton.gameObject.SetActive(false);
            }
            else
            {
                playButton.gameObject.SetActive(false);
                buyButton.gameObject.SetActive(true);
            }
        }

        private void OnDisable()
        {

        }
    }
}
