/*
 * Fills a daily bonus tile from a ReferenceRewardUniversal and an order number taken from the
 * initialization parameters. The order decides which owned marks and whether the tomorrow label
 * show, and the daily reward counter in the shared data also gates that label. The reward's
 * resource id picks the frame, which text shows and the icon. Rect caches the RectTransform on
 * first access and DestroySelf removes the game object.
 */
using UnityEngine;
using UnityEngine.UI;
using CyreLor;
using CyreLor.FARM;
using CyreLor.UI.FARM;
using TMPro;

namespace CyreLor.UI.FARM
{
    public class ItemDaily : UIBase, IUIItemRect
    {
        [SerializeField] private Image icon;
        [SerializeField] private Image frame;
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private TextMeshProUGUI textC;
        [SerializeField] private TextMeshProUGUI tomorrow;
        [SerializeField] private Image owned1;
        [SerializeField] private Image owned2;

        /// <summary>
        /// While chain is true, the second owned mark and the tomorrow label stay hidden; only the
        /// first owned mark still follows the order.
        /// </summary>
        private bool chain;
        private ReferenceRewardUniversal reward;
        private RectTransform rect;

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

            // Owned marks show for tiles the order has already passed, e.g. order 4 against reward
            // Order 3.
            owned1.gameObject.SetActive((order > reward.Order));
            owned2.gameObject.SetActive(!chain && order > reward.Order);
            // Tomorrow marks the tile whose Order equals the current order, but only while the
            // "rewards.counter.daily" counter's requirement has Left above zero.
            tomorrow.gameObject.SetActive(!chain && order == reward.Order && ExtensionsBase.GetData<DataRewardCounter>(ReferenceType.RewardsCounter, "rewards.counter.daily").Reference.Requirement.Left > 0);

            // Plant and permanent rewards get the yellow square frame and an icon inset 10 units
            // sideways, 20 from the bottom and 10 from the top.
            if (reward.ResourceId.Contains("plant") || reward.ResourceId.Contains("permanent")) 
            {
                frame.overrideSprite = ResourcesLoader.Load<Sprite>("UI/Icons/Elements/button_square_yellow");
                icon.rectTransform.offsetMin = new Vector2(10f, 20f); 
                icon.rectTransform.offsetMax = new Vector2(-10f, -10f); 
            }

            if (reward.ResourceId.Contains("timeWarps"))
            {
                DataTimeWarp timeWarp = ExtensionsBase.GetData<DataTimeWarp>(ReferenceType.TimeWarps, reward.ResourceId);
                text.SetText((((ReferenceRewardEarning)timeWarp.Reference.Reward).Seconds / 3600).ToString());
            }
            else { text.SetText(reward.Amount + (reward.RewardType == RRUType.Multiplication ? "X" : "")); }
            text.gameObject.SetActive(!reward.ResourceId.Equals("pBonus.profits.permanent"));
            // Exactly one of text and textC shows: textC only for pBonus.profits.permanent, text
            // for every other reward.
            textC.gameObject.SetActive(reward.ResourceId.Equals("pBonus.profits.permanent"));



            icon.overrideSprite = ResourcesLoader.Load<Sprite>(reward.Icon);
        }

        public void Move(int index)
        {
            
        }
    }
}
