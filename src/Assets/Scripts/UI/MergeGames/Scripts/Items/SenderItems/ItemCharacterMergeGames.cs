/*
 * Fills a character stat row from a parameter array: a translated name, a slider set to the stat
 * value, an overlay switched by a flag, and a caption that joins the value with a translated
 * suffix. Each widget is optional and is skipped when not assigned, but its parameter is still
 * read.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemCharacterMergeGames : UIBase, IUIItem
    {
        [SerializeField] private TextMeshProUGUI characterName;
        [SerializeField] private TextMeshProUGUI characterValueCaption;
        [SerializeField] private Slider characterSlider;
        [SerializeField] private RectTransform unavailablePlacer;

        private int id = -1;
        private float characterValue;

        #region IUIItem

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public UIItemType ItemType
        {
            get { return UIItemType.ItemCharacterView; }
        }

        public void DestroySelf()
        {
            Destroy(this.gameObject);
        }

        public void Initialize(object[] parameters)
        {
            if (characterName != null)
            {
                characterName.text = parameters.Get<string>(0).Translate();
            }

            id = parameters.Get<int>(0);
            characterValue = parameters.Get<float>(0);
            if (characterSlider != null)
            {
                characterSlider.value = characterValue;
            }

            if (unavailablePlacer != null)
            {
                // The flag drives the overlay directly: true shows it and false hides it.
                unavailablePlacer.gameObject.SetActive(parameters.Get<bool>(0));
            }
            
            var caption = parameters.Get<string>(1).Translate();
            
            if (characterValueCaption != null)
            {
                // The number is formatted first and the translated suffix is added with no
                // separator, so any spacing must come from the translation itself.
                characterValueCaption.text = characterValue.ToFormatNumber() + caption;
            }
        }
        
        public void Move(int index)
        {
        }

        #endregion //IUIItem

    }

}
