/*
 * Shows one day of a daily reward track: a caption with the day number, the reward amount, and an
 * opened or closed chest, depending on how many days a shared daily counter marks as claimed.
 * Initialize stores the reward and the day index, then calls UpdateData. UpdateData looks up the
 * counter once and sets every visual from it. OnItemClick, also reached through Select, only
 * switches the visuals to the claimed look and plays the coin effect; it changes no data.
 */
namespace CyreLor.UI
{
    using UnityEngine;
    using TMPro;

    public class ItemDailyBonus : UIBase, IUIItem
    {
        #region SerializedFields
        [SerializeField] private RectTransform        opendChestIconPlace;
        [SerializeField] private RectTransform        closedChestIconPlace;
        [SerializeField] private RectTransform        selectionBonusMark;
        [SerializeField] private RectTransform        blinckPlace;
        [SerializeField] private ParticleSystem       coinsGetEffect;
        [SerializeField] private RectTransform        selectedIconPlace;
        [SerializeField] private RectTransform        costPlace;
        [SerializeField] private TextMeshProUGUI      dayCaption;
        [SerializeField] private TextMeshProUGUI      bonusAmountText;
        /// <summary>
        /// Id of the long counter read in UpdateData; its Value is compared with each item's
        /// zero-based day index.
        /// </summary>
        [SerializeField] private string               dailyLongsId = "longs.daily";
        #endregion SerializedFields

        #region PrivateFields
        private ReferenceRewardUniversal  dataBonus;
        /// <summary>
        /// Zero-based; shown to the player as dayNumber + 1.
        /// </summary>
        private int                       dayNumber;
        private DataLong                  dailyCurrent;
        #endregion PrivateFields

        #region Properties
        public int ID { get => gameObject.GetInstanceID(); set { } }
        #endregion Properties

        #region Methods
        public void OnItemClick()
        {
            opendChestIconPlace.gameObject.SetActive(true);
            closedChestIconPlace.gameObject.SetActive(false);
            selectedIconPlace.gameObject.SetActive(true);
            costPlace.gameObject.SetActive(false);
            blinckPlace.gameObject.SetActive(false);
            coinsGetEffect.Play();
        }

        private void UpdateData()
        {
            // The counter is looked up only on the first refresh and reused after that.
            if (dailyCurrent == null)
            {
                dailyCurrent = GetData<DataLong>(ReferenceType.Longs, dailyLongsId);
            }

            if (dataBonus != null)
            {
                if (dayCaption != null)
                {
                    // Day index 0 is shown as the translated caption followed by a space and 1.
                    dayCaption.text = "caption_day".Translate() + " " + (dayNumber + 1).ToString();
                }

                if (bonusAmountText != null)
                {
                    bonusAmountText.text = dataBonus.GetAmount(Payer).ToString();
                }

                // Days below the counter count as claimed: with a Value of 3, items 0, 1 and 2
                // show the opened chest, while items 3 and up show the closed chest and the cost.
                if (dayNumber < dailyCurrent.Value)
                {
                    opendChestIconPlace.gameObject.SetActive(true);
                    closedChestIconPlace.gameObject.SetActive(false);
                    selectedIconPlace.gameObject.SetActive(true);
                    costPlace.gameObject.SetActive(false);
                }
                else
                {
                    opendChestIconPlace.gameObject.SetActive(false);
                    closedChestIconPlace.gameObject.SetActive(true);
                    selectedIconPlace.gameObject.SetActive(false);
                    costPlace.gameObject.SetActive(true);
                }

                if (blinckPlace != null)
                {
                    // The blink follows the counter modulo 7. With a Value of 9, 9 % 7 = 2, so the
                    // item with index 2 blinks, even though it already shows as opened.
                    if (dayNumber == (dailyCurrent.Value % 7))
                    {
                        blinckPlace.gameObject.SetActive(true);
                    }
                    else
                    {
                        blinckPlace.gameObject.SetActive(false);
                    }
                }
            }
        }
        #endregion Methods

        #region Interfaces
        #region IUIItem
        internal void Select()
        {
            OnItemClick();
        }

        public UIItemType ItemType => UIItemType.ItemDailyBonus;

        public void Initialize(object[] parameters)
        {
            dataBonus = parameters.Get<ReferenceRewardUniversal>(0);
            // Both reads use index 0 but ask for different types.
            dayNumber = parameters.Get<int>(0);
            UpdateData();
        }

        public void Move(int index)
        {
        }

        public void DestroySelf()
        {
            Destroy(gameObject);
        }
        #endregion IUIItem
        #endregion Interfaces
    }
}
