/*
 * Shows a crops level row. The value text comes from the parameters' string, and the parameters'
 * int picks both the "crops_level_N" translation key for the label and the entry of the plants
 * reference's plantLevelsIcons list for the icon. ID always reads 0, and Rect caches the
 * RectTransform on first access.
 */
using UnityEngine;
using UnityEngine.UI;
using CyreLor;
using CyreLor.FARM;
using CyreLor.UI.FARM;
using TMPro;

namespace CyreLor.UI.FARM
{
    public class ItemCropsLevel : UIBase, IUIItemRect
    {
        [SerializeField] private TextMeshProUGUI value;
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private Image icon;

        private RectTransform rect;

        public UIItemType ItemType => UIItemType.ItemCropsLevel;
        public int ID { get => 0; set { } }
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
            value.SetText(parameters.Str());
            text.SetText(("crops_level_" + parameters.Int()).Translate());

            // The int has to be a valid index into plantLevelsIcons, e.g. 2 loads the third icon
            // path.
            icon.overrideSprite = ResourcesLoader.Load<Sprite>(ExtensionsBase.GetRefs<ReferencePlants>(ReferenceType.Plants).plantLevelsIcons[parameters.Int()]);
        }

        public void Move(int index)
        {
            
        }
    }
}
