/*
 * Shows one leaderboard entry from a DataMember: its place, nick and score, plus the reward for
 * that place when a rewards table is given. It also reorders itself among its siblings by place.
 * For the local player, a positive delta passed in the parameters is displayed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemTop : UIBase, IUIItem
    {
        [SerializeField] private GameObject deltaGO;
        [SerializeField] private TextMeshProUGUI deltaText;
        [SerializeField] private Image iconAvatar;
        [SerializeField] private TextMeshProUGUI place;
        [SerializeField] private TextMeshProUGUI nick;
        [SerializeField] private TextMeshProUGUI score;
        [SerializeField] private TextMeshProUGUI reward;

        public DataMember DataMember { get; private set; }
        public int ID { get; set; }
        public UIItemType ItemType => UIItemType.ItemTop;

        private ReferenceRewardsPlace rewards;

        public void DestroySelf() => Destroy(gameObject);

        public void Initialize(object[] parameters)
        {
            DataMember = parameters.Get<DataMember>(0);
            rewards = parameters.Get<ReferenceRewardsPlace>(0);
            // The delta object is only ever switched on here. When the member is not the player,
            // or the delta is zero or negative, it keeps whatever active state it already has.
            if (deltaGO != null)
                if (DataMember.IsMe)
                {
                    long delta = parameters.Get<long>(0);
                    if (delta > 0)
                    {
                        deltaGO.SetActive(true);
                        deltaText.text = delta.ToString();
                    }
                }

            UpdateInfo();
        }

        public void SetPosition(long position)
        {
            place.text = position.ToString();
        }

        /// <summary>
        /// Place is zero-based. Place 0 shows as 1, takes sibling index 0 and looks up the reward
        /// for place 1.
        /// </summary>
        public void UpdateInfo()
        {
            SetPosition(DataMember.Place + 1);
            // A member without a nick shows as Player_ followed by their player id.
            nick.text = DataMember.Nick.IsNullOrEmpty() ? "Player_" + DataMember.PlayerId : DataMember.Nick;
            score.text = DataMember.Score.ToFormatNumber(6);
            rectTransform.SetSiblingIndex((int)DataMember.Place);

            // The reward line is filled only when both the text and a rewards table exist.
            if (reward != null && rewards != null)
                reward.text = rewards.GetByPlace(DataMember.Place + 1).GetAmountString(Payer);
        }

        public void Move(int index)
        {
        }
    }
}
