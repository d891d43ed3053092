/*
 * Shows one special-gift reward: Initialize reads a ReferenceRewardUniversal from its parameters,
 * loads its Icon path as a sprite and shows its translated TextRight.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace CyreLor.UI
{
    public class ItemSpecialGiftMergeGames : UIBase, IUIItem
    {
        [SerializeField] private Image icon;
        [SerializeField] private TextMeshProUGUI boostInfoText;
        private int id = -1;
        private ReferenceRewardUniversal reward;

        public int ID { get => id; set => id = value; }
        public UIItemType ItemType => UIItemType.ItemSpecialGift;

        public void DestroySelf() => Destroy(gameObject);

        public void Initialize(object[] parameters)
        {
            reward = parameters.Get<ReferenceRewardUniversal>(0);

            // Each view is optional; a missing icon or text reference just skips that part.
            if (icon != null)
            {
                var iconSprite = ResourcesLoader.Load<Sprite>(reward.Icon);
                // A failed load leaves the sprite already on the image unchanged.
                if (iconSprite != null)
                {
                    icon.sprite = iconSprite;
                }
            }

            if (boostInfoText != null)
                boostInfoText.text = reward.TextRight.Translate();
        }

        public void Move(int index)
        {
        }
    }
}
