/*
 * Shows one level-up reward from a price reference: its icon, a translated name and an amount. The
 * reference's resource type decides which amount widget is used. Plain resources show the number
 * in the regular amount text, any other type shows it with a plus sign in a separate special area,
 * and the widget not in use is hidden.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemLevelUpAwardMergeGames : UIBase, IUIItem
    {
        
        [SerializeField] private Image icon;
        [SerializeField] private Image backImage;
        [SerializeField] private TextMeshProUGUI amountText;
        [SerializeField] private TextMeshProUGUI awardNameText;
        [SerializeField] private RectTransform specialAmountPlace;
        [SerializeField] private TextMeshProUGUI specialAmountText;

        private ReferencePrice  price;
        private string iconPath = "UI/Textures/Units/ship001.png";
        private string backImagePath = "UI/Textures/Units/ship001.png";
        private int id = -1;

        #region IUIItem

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public UIItemType ItemType
        {
            get { return UIItemType.ItemLevelUpAward; }
        }
        public void DestroySelf()
        {
            Destroy(this.gameObject);
        }

        public void Initialize(object[] parameters)
        {
            price = parameters.Get<ReferencePrice>(0);
            
            
            // The reference's icon path replaces the default path before loading, and the image
            // keeps its current sprite if loading fails.
            iconPath = price.Icon;

            if (icon != null)
            {
                var _icon = ResourcesLoader.Load<Sprite>(iconPath);
                if (_icon != null) {
                    icon.sprite = _icon;
                }    
            }

            if (price.ResourceType == ReferenceType.Resources)
            {
                if (amountText != null)
                {
                    // Amounts of zero or below show the translated none key instead of a number.
                    amountText.text = price.Amount>0 ? price.Amount.ToFormatNumber(6,false):"none".Translate();
                }
            }
            else
            {
                if (specialAmountText != null)
                {
                    // An amount of 250 becomes a plus sign followed by the formatted 250, while 0
                    // shows the translated none text.
                    specialAmountText.text = price.Amount>0 ? "+"+ price.Amount.ToFormatNumber(6,false):"none".Translate();
                }
            }
            // The two widgets are switched as a pair, so exactly one amount display is visible for
            // any resource type.
            specialAmountPlace.gameObject.SetActive(!(price.ResourceType==ReferenceType.Resources));
            amountText.gameObject.SetActive(price.ResourceType==ReferenceType.Resources);
            
            
            if (awardNameText != null)
            {
                awardNameText.text = price.TextLeft.Translate();
            }

            id = parameters.Get<int>(0);

        }
       
        public void Move(int index)
        {
        }

        #endregion //IUIItem

    }

}
