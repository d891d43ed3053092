/*
 * Shows the icon and amount of the data behind a ReferenceGetter, and redraws them whenever that
 * data raises OnChangedItem. Start subscribes and draws once, and OnDestroy unsubscribes under the
 * same null check. With no getter or no data, nothing is drawn.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemReferenceUniversalDrawer : UIBase
    {
        [SerializeField] private ReferenceGetter getter;

        [SerializeField] private Image icon;
        [SerializeField] private TextMeshProUGUI text;

        private void Start()
        {
            if(getter != null && getter.Data != null)
            {
                getter.Data.OnChangedItem += OnUpdateData;
                OnUpdateData();
            }
        }

        private void OnUpdateData()
        {
            if(icon != null)
            {
                // This cast requires the getter's reference to be a ReferenceIcon.
                icon.sprite = ResourcesLoader.Load<Sprite>(((ReferenceIcon)getter.Reference).Icon); 
            }

            if(text != null)
            {
                text.text = getter.Data.AmountValue.ToString();
            }
        }

        private void OnDestroy()
        {
            if(getter != null && getter.Data != null)
            {
                getter.Data.OnChangedItem -= OnUpdateData;
            }
        }
    }
}
