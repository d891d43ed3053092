/*
 * Special-button list item that holds serialized background, icon, text and button references.
 * Initialize and Move are empty, so creating it sets no content from its parameters.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace CyreLor.UI
{
    public class ItemSpecButtonMergeGames : UIBase, IUIItem
    {
        [SerializeField] private Image backImage;
        [SerializeField] private Image icon;
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private Button button;
        private string backImagePath = "";
        private string iconPath = "";
        private int id = -1;

        public int ID { get; set; }
        public UIItemType ItemType => UIItemType.ItemSpecButton;

        public void DestroySelf() => Destroy(gameObject);

        public void Initialize(object[] parameters)
        {
        }

        public void Move(int index)
        {
        }
    }

}
