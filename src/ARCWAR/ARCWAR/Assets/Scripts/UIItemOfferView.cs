/*
 * Fills a three-part offer row (left icon, translated middle text, right icon) from the string
 * parameters at indices 0, 1 and 2.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemOfferView : UIBase, IUIItem
    {
        #region Serialize fields
        [SerializeField]
        private Image leftIcon;
        [SerializeField]
        private TextMeshProUGUI middleText;
        [SerializeField]
        private Image rightIcon;
        #endregion

        #region Properties
        /// <summary>
        /// Identity is the GameObject instance id; the setter discards values.
        /// </summary>
        public int ID { get => gameObject.GetInstanceID(); set { } }
        #endregion

        #region Private methods
        /// <summary>
        /// Each part is set only when its component is assigned and its string is non-empty. A
        /// sprite that fails to load leaves the previous sprite in place, so repeated calls keep
        /// earlier values for any part given no usable input.
        /// </summary>
        private void Init(string leftIcon_, string text_, string rightIcon_)
        {
            if (leftIcon != null && !leftIcon_.IsNullOrEmpty())
            {
                Sprite isSprite = this.ResourcesLoader.Load<Sprite>(leftIcon_);
                if (isSprite != null)
                {
                    leftIcon.sprite = isSprite;
                }
            }

            if(middleText != null && !text_.IsNullOrEmpty())
            {
                // The text parameter is a translation key, not display text.
                middleText.text = text_.Translate();
            }
                       
            if (rightIcon != null && !rightIcon_.IsNullOrEmpty())
            {
                Sprite isSprite = this.ResourcesLoader.Load<Sprite>(rightIcon_);
                if (isSprite != null)
                {
                    rightIcon.sprite = isSprite;
                }
            }
        }
        #endregion

        #region IUIItem
        public UIItemType ItemType => UIItemType.ItemOfferView;
        public void Initialize(object[] parameters)
        {
            Init(parameters.Get<string>(0), parameters.Get<string>(1), parameters.Get<string>(2));
        }
        public void Move(int index) { }
        public void DestroySelf() => Destroy(gameObject);
        #endregion
    }
}
