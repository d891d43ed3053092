/*
 * Fills a reward tile from a ReferenceRewardUniversal, an order number and a done flag taken from
 * the initialization parameters. These set the owned mark, the frame, the amount text and the
 * icon. Rect looks up the RectTransform once and caches it on first access, and DestroySelf
 * removes the whole game object.
 */
using UnityEngine;
using UnityEngine.UI;
using CyreLor;
using CyreLor.FARM;
using CyreLor.UI.FARM;
using TMPro;

namespace CyreLor.UI.FARM
{
    public class ItemChain : UIBase, IUIItemRect
    {
        [SerializeField] private Image icon;
        [SerializeField] private Image frame;
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private Image owned;

        private ReferenceRewardUniversal reward;
        private RectTransform rect;

        /// <summary>
        /// ID always reads 0 and ignores writes.
        /// </summary>
        public int ID { get => 0; set { } }
        public UIItemType ItemType => UIItemType.ItemDailyBonus;
        public RectTransform Rect
        {
            get
            {
                if (rect is null) { rect = GetComponent<RectTransform>(); }
                return rect;
            }
        }

        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        public void Initialize(params object[] parameters)
        {
            reward = parameters.Get<ReferenceRewardUniversal>(0);
            int order = parameters.Int();
            bool done = parameters.Get<bool>(0);

            // The owned mark shows once the order has passed the reward or done is set; e.g. order
            // 3 against reward Order 2 shows it, while order 2 shows it only if done is true.
            owned.gameObject.SetActive(done || order > reward.Order);

            // Plant and permanent rewards get the yellow square frame and an icon inset 10 units
            // from left and right, 20 from the bottom and 10 from the top.
            if (reward.ResourceId.Contains("plant") || reward.ResourceId.Contains("permanent"))
            {
                frame.overrideSprite = ResourcesLoader.Load<Sprite>("UI/Icons/Elements/button_square_yellow");
                icon.rectTransform.offsetMin = new Vector2(10f, 20f);
                icon.rectTransform.offsetMax = new Vector2(-10f, -10f);
            }

            // Time warp rewards show their earning Seconds divided by 3600, e.g. 7200 shows 2.
            // Other rewards show Amount, with "X" appended for multiplication rewards, e.g. 2
            // becomes "2X".
            if (reward.ResourceId.Contains("timeWarps"))
            {
                DataTimeWarp timeWarp = ExtensionsBase.GetData<DataTimeWarp>(ReferenceType.TimeWarps, reward.ResourceId);
                text.SetText((((ReferenceRewardEarning)timeWarp.Reference.Reward).Seconds / 3600).ToString());
            }
            else { text.SetText(reward.Amount + (reward.RewardType == RRUType.Multiplication ? "X" : "")); }
            // The amount text is hidden only for the pBonus.profits.permanent reward.
            text.gameObject.SetActive(!reward.ResourceId.Equals("pBonus.profits.permanent"));
            
            icon.overrideSprite = ResourcesLoader.Load<Sprite>(reward.Icon);
        }

        public void Move(int index)
        {
            
        }
    }
}
