/*
 * Names a row container after the integer it is given and uses the same number as its canvas
 * sorting order, so rows given higher numbers draw over lower ones.
 */
using UnityEngine;

namespace CyreLor.UI
{
    public class ItemSlotsRowMergeGames : UIBase, IUIItem
    {
        [SerializeField] private Canvas canvas;
        public int ID { get; set; }
        public UIItemType ItemType => UIItemType.ItemSlotsRow;

        public void AddSlot()
        { }

        public void DestroySelf() => Destroy(gameObject);

        public void Initialize(object[] parameters)
        {
            name = $"Row[{parameters.Get<int>(0)}]";
            canvas.sortingOrder = parameters.Get<int>(0);
        }

        public void Move(int index)
        {
        }
    }
}
