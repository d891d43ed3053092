/*
 * Renders one leaderboard row for a player: count, nickname and rank, all tinted with the player's
 * color, plus a highlight when the player's controller is the local one. Initialize and
 * UpdateData(PlayerCrowd) attach the parameterless UpdateData to the player's OnChange event, so
 * the row redraws whenever that player changes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemTopPlayer : UIBase, IUIItem
    {
        #region Serialize fields
        [SerializeField]
        private Image skinsIcon;
        [SerializeField]
        private TextMeshProUGUI skinsAmountText;
        [SerializeField]
        private TextMeshProUGUI nicknameText;
        [SerializeField]
        private TextMeshProUGUI positionTopText;
        [SerializeField]
        private RectTransform ownSelectionBG;
        #endregion

        #region Fields
        private PlayerCrowd player;
        #endregion

        #region Properties
        public int ID { get => gameObject.GetInstanceID(); set { } }
        #endregion

        #region Public methods
        /// <summary>
        /// Holds the rank from the last redraw; it stays -1 until a redraw with positionTopText
        /// assigned.
        /// </summary>
        int currentPlace = -1;
        public void UpdateData(PlayerCrowd newPlayer)
        {
            // Switching players moves the OnChange subscription from the old player to the new
            // one, so only the displayed player triggers redraws. Passing the same player only
            // redraws.
            if (newPlayer != player)
            {
                if (player != null)
                {
                    player.OnChange -= UpdateData;
                }
                player = newPlayer;
                player.OnChange += UpdateData;
            }
            UpdateData();
        }
        void UpdateData()
        {
            if (player != null)
            {
                if (skinsIcon != null)
                {
                    Sprite isSprite = this.ResourcesLoader.Load<Sprite>("");
                    if (isSprite != null)
                    {
                        skinsIcon.sprite = isSprite;
                    }
                }

                if (skinsAmountText != null)
                {
                    skinsAmountText.text = player.Count.ToString();
                    skinsAmountText.color = player.Color;
                }                

                if(skinsIcon != null)
                {
                    skinsIcon.color = player.Color;
                }              

                if (nicknameText != null)
                {
                    nicknameText.text = player.Nick;
                    nicknameText.color = player.Color;
                }

                if (positionTopText != null)
                {
                    int place = player.Position;
                    // Rank is shown with a hash prefix; for example, position 3 becomes "#3".
                    positionTopText.text = "#" + place;
                    positionTopText.color = player.Color;
                    currentPlace = place;
                }

                if (ownSelectionBG != null)
                {
                    // Highlights the row whose controller reports IsMine.
                    ownSelectionBG.gameObject.SetActive(player.Controller.IsMine);
                }
            }
        }
        #endregion

        #region IUIItem
        public UIItemType ItemType => UIItemType.ItemTopRating;
        public void Initialize(object[] parameters)
        {
            player = parameters.Get<PlayerCrowd>(0);
            // Subscribes without removing an earlier subscription; rebinding to another player
            // through UpdateData(PlayerCrowd) handles the unsubscribe.
            player.OnChange += UpdateData;
            UpdateData();
        }
        public void Move(int index) { }
        public void DestroySelf() => Destroy(gameObject);
        #endregion
    }
}
