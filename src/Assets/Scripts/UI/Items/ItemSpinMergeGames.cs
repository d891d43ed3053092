/*
 * Shows one spin price. Initialize takes an IPrice, names the object after the item type and price
 * id, writes the translated amount text, and loads the currency icon from the price's icon path.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemSpinMergeGames : UIBase, IUIItem
    {
        [SerializeField] private TextMeshProUGUI priceText;
        [SerializeField] private Image valutaIcon;
        private string iconPath = "";

        public int ID { get; set; }
        public UIItemType ItemType => UIItemType.ItemSpin;

        private IPrice price;
        private IPayer payer;

        public void DestroySelf()
        {
            if (gameObject != null)
                Destroy(gameObject);
        }

        public void Initialize(object[] parameters)
        {
            price = parameters.Get<IPrice>(0);
            name = $"{ItemType}[{price.Id}]";
            payer = Instance<IProfileCommon>(StaticType.ProfileCommon);
            iconPath = price.Icon;
            // The amount string is built for Payer, and both the text and the icon are optional
            // references.
            if (priceText != null)
                priceText.text = price.GetAmountString(Payer).Translate();

            if (valutaIcon != null)
            {
                var iconSprite = ResourcesLoader.Load<Sprite>(iconPath);
                // A failed load keeps the sprite already set on the image.
                if (iconSprite != null) valutaIcon.sprite = iconSprite;
            }
        }

        /// <summary>
        /// Replaces the price text with any given string, overwriting what Initialize wrote.
        /// </summary>
        public void SetValue(string value)
        {
            priceText.text = value;
        }

        public void Move(int index)
        {
        }
    }
}
