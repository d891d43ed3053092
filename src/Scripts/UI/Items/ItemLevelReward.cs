/*
 * A list item for level rewards that reports its item type and destroys its own game object on
 * request. Initialization and moving do nothing.
 */
namespace CyreLor.UI
{
    using UnityEngine;

    public class ItemLevelReward : UIBase, IUIItem
    {
        public int ID { get; set; }

        public UIItemType ItemType => UIItemType.ItemLevelReward;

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
