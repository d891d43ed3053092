/*
 * One lane of the track. It draws a striped background and a dimmed or full look, and it records
 * which moving unit PanelTrack placed on it. Dropping a unit on it asks that unit to go onto a
 * way, but only while the shared slot data reports a free way.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemWayMergeGames : UIBase, IUIItem, IDroppableObject
    {
        [SerializeField]
        private Transform unitsRoot;
        [SerializeField]
        private CanvasGroup canvasGroup;
        [SerializeField]
        private Way way;
        [SerializeField]
        private GameObject back;

        /// <summary>
        /// Set and cleared by PanelTrack; null means the lane is free.
        /// </summary>
        public ItemUnitSpawnMergeGames Unit { get; set; }

        public Transform UnitsRoot => unitsRoot;
        public Way Way => way;

        public int ID { get; set; }

        private DataSlots dataSlots;

        private void Start()
        {
            dataSlots = GetDatas<DataSlots>(ReferenceType.Slots);
        }

        public UIItemType ItemType => UIItemType.ItemWay;

        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// PanelTrack passes whether the lane starts active and the lane's index. Even indices show
        /// the background, giving alternating stripes, and inactive lanes are drawn at half
        /// opacity.
        /// </summary>
        public void Initialize(object[] parameters)
        {
            back.SetActive(parameters.Get<int>(0) % 2 == 0);
            canvasGroup.alpha = parameters.Get<bool>(0) ? 1 : 0.5f;
        }

        /// <summary>
        /// Uses the same opacity rule as Initialize: 1 when active, 0.5 otherwise.
        /// </summary>
        public void SetActive(bool value)
        {
            canvasGroup.alpha = value ? 1 : 0.5f;
        }

        public void Move(int index)
        {
           
        }

        public void OnDrop()
        {
            Instance<IDragAndDropController>(StaticType.DragAndDropController).DropObject(this);
        }
   
        /// <summary>
        /// The check uses DataSlots.HasFreeWay, not whether this lane's Unit is empty.
        /// </summary>
        public void OnDropObject(IDraggableObject draggableObject)
        {
            if (draggableObject.Type == DraggableObjectType.Unit)
            {
                if (!dataSlots.HasFreeWay)
                {
                    return;
                }

                ((ItemUnitMergeGames)draggableObject).PutIntoWay();
            }
        }
    }
}
