/*
 * Fills one leaderboard row from a PlayerCrowd, showing its nickname, place, crowd count, reward
 * amounts, team color and dead or alive markers. Data arrives either through the public
 * UpdateData(PlayerCrowd) or through IUIItem.Initialize with the crowd at index 0. Both paths
 * store it in playerCrowd and then call the private UpdateData, which reads every shown value from
 * that one field. Most serialized references are null-checked and skipped, so a row prefab may
 * leave those parts of the layout unassigned.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemTopRating : UIBase, IUIItem
    {
        #region Serialize fields
        [SerializeField]
        private Image rewardIcon;
        [SerializeField]
        private Image teamColoredImage;
        [SerializeField]
        private TextMeshProUGUI rewardAmountText;
        [SerializeField]
        private TextMeshProUGUI moneyAmountText;
        [SerializeField]
        private RectTransform rewardPlacer;
        [SerializeField]
        private Image skinsIcon;
        [SerializeField]
        private TextMeshProUGUI skinsAmountText;
        [SerializeField]
        private TextMeshProUGUI nicknameText;
        [SerializeField]
        private TextMeshProUGUI positionTopText;
        [SerializeField]
        private RectTransform positionTopPlacer;
        [SerializeField]
        private RectTransform deathIconPlacer;
        [SerializeField]
        private RectTransform ownSelectionBG;
        #endregion

        #region Fields
        private PlayerCrowd playerCrowd;
        #endregion

        #region Properties
        /// <summary>
        /// The value comes from the GameObject's instance ID, so each live row has its own ID;
        /// anything assigned to it is discarded.
        /// </summary>
        public int ID { get => gameObject.GetInstanceID(); set { } }
        #endregion

        #region Public methods
        public void UpdateData(PlayerCrowd newData)
        {
            playerCrowd = newData;
            // Refreshes at once, so the new crowd is shown without a separate call.
            UpdateData();
        }
        void UpdateData()
        {
            // With no crowd assigned the method does nothing, and the row keeps whatever it showed
            // before.
            if (playerCrowd != null)
            {
                if (playerCrowd.Reward == null)
                {
                    // A missing Reward is only logged; the row still renders, and the money text
                    // is set to empty below.
                    Debug.LogError("EMPTY Reward for " + playerCrowd.Nick);
                }
                if (rewardPlacer != null)
                {
                    // The reward placer is visible only when RewardPlace exists.
                    rewardPlacer.gameObject.SetActive(playerCrowd.RewardPlace != null);
                }

                if (rewardAmountText != null && playerCrowd.RewardPlace != null)
                {
                    // The ?? turns a null amount string into an empty label.
                    rewardAmountText.text = playerCrowd.RewardPlace.GetAmountString(Payer) ?? "";
                }

                moneyAmountText.text = playerCrowd.Reward != null ? (playerCrowd.Reward.GetAmountString(Payer) ?? "") : "";

                if (skinsAmountText != null)
                {
                    skinsAmountText.text = playerCrowd.Count.ToString();
                    Color newColor;
                    // The crowd with Controller.IsMine set gets white; every other crowd gets a
                    // fixed HTML color, or cyan if parsing fails. The same color goes to both the
                    // icon and the count.
                    if (playerCrowd.Controller.IsMine)
                    {
                        newColor = Color.white;
                    }
                    else if (ColorUtility.TryParseHtmlString("#1EEBFF", out newColor)) { }
                    else { newColor = Color.cyan; }

                    skinsIcon.color = newColor;
                    skinsAmountText.color = newColor;
                }
                if (nicknameText != null)
                {
                    nicknameText.text = playerCrowd.Nick;
                }
                if (positionTopText != null)
                {
                    positionTopText.text = playerCrowd.Position.ToString();
                    // White stays for any place other than 1, 2 or 3. For example, Position 5
                    // keeps white, while places 1 to 3 each get their own HTML color, or cyan if
                    // parsing fails.
                    Color newColor = Color.white;
                    if (playerCrowd.Position == 1)
                    {
                        if (ColorUtility.TryParseHtmlString("#EBBE14", out newColor)) { }
                        else { newColor = Color.cyan; }
                    }
                    else if (playerCrowd.Position == 2)
                    {

                        if (ColorUtility.TryParseHtmlString("#A0DCE1", out newColor)) { }
                        else { newColor = Color.cyan; }
                    }
                    else if (playerCrowd.Position == 3)
                    {
                        if (ColorUtility.TryParseHtmlString("#CD7332", out newColor)) { }
                        else { newColor = Color.cyan; }
                    }

                    positionTopText.color = newColor;
                }

                if (positionTopPlacer != null)
                {
                    // The place marker and the death icon are set to opposite states.
                    positionTopPlacer.gameObject.SetActive(!playerCrowd.IsDead);
                }
                if (deathIconPlacer != null)
                {
                    deathIconPlacer.gameObject.SetActive(playerCrowd.IsDead);
                }

                if (ownSelectionBG != null)
                {
                    // The selection background is shown only on the row whose Controller.IsMine is
                    // set.
                    ownSelectionBG.gameObject.SetActive(playerCrowd.Controller.IsMine);
                }

                if(teamColoredImage != null)
                {
                    teamColoredImage.color = playerCrowd.Color;
                }
            }          
        }
        #endregion

        #region IUIItem
        public UIItemType ItemType => UIItemType.ItemTopRating;
        public void Initialize(object[] parameters)
        {
            // Initialize expects the PlayerCrowd as the first entry of parameters.
            playerCrowd = parameters.Get<PlayerCrowd>(0);
            UpdateData();
        }
        /// <summary>
        /// Move does nothing with the index.
        /// </summary>
        public void Move(int index) { }
        /// <summary>
        /// Destroys the whole row GameObject, not just this component.
        /// </summary>
        public void DestroySelf() => Destroy(gameObject);
        #endregion
    }
}
