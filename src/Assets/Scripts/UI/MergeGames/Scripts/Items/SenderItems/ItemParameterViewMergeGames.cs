/*
 * Shows one item parameter as a caption, a value and an icon, filled from the parameters array
 * passed to Initialize, which is the only method here that sets state.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemParameterViewMergeGames : UIBase, IUIItem
    {
        [SerializeField] private TextMeshProUGUI textCaption;
        [SerializeField] private Image icon;
        [SerializeField] private TextMeshProUGUI textValue;
        
        /// <summary>
        /// Initialize overwrites this with parameter 2 before loading, so this class never loads
        /// the default path.
        /// </summary>
        private string iconPath = "UI/Textures/Units/ship001.png";
        /// <summary>
        /// Stays -1 until Initialize sets it.
        /// </summary>
        private int id = -1;
        
        #region IUIItem
        
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public UIItemType ItemType
        {
            get { return UIItemType.ItemParameterView; }
        }

        public void DestroySelf()
        {
            Destroy(this.gameObject);
        }

        public void Initialize(object[] parameters)
        {
            // Each widget is optional, so a prefab without one just skips that field.
            if (textCaption != null)
            {
                textCaption.text = parameters.Get<string>(0).Translate();
            }

            if (textValue != null)
            {
                textValue.text = parameters.Get<string>(1).Translate();
            }
            
            iconPath = parameters.Get<string>(2);

            if (icon != null)
            {
                var _icon = ResourcesLoader.Load<Sprite>(iconPath);
                // If loading fails, the prefab's existing sprite is kept.
                if (_icon != null) {
                    icon.sprite = _icon;
                }
            }
            
            id = parameters.Get<int>(0);
        }
        
        /// <summary>
        /// Empty, so this view does not handle repositioning.
        /// </summary>
        public void Move(int index)
        {
        }
        #endregion //IUIItem
    }

}
