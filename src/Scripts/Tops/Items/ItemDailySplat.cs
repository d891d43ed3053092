/*
 * A list item for the daily bonus UI that reports its item type and destroys its own game object
 * on request. Initialization and moving do nothing.
 */
namespace CyreLor.UI
{
    using UnityEngine;

    public class ItemDailySplat : UIBase, IUIItem
    {
        public int ID { get; set; }

        public UIItemType ItemType => UIItemType.ItemDailyBonus;

        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        public void Initialize(params object[] parameters)
        {
        }

        public void Move(int index)
        {
        }

        protected override void Init()
        {
            // Outside play mode the base initialization is skipped.
            if (!Application.isPlaying)
                return;
            base.Init();
        }
    }
}
