/*
 * Spawn toggle that accepts dropped units and marks them Busy, as long as the number of slots
 * already holding a Busy unit is below the Spawns limit in DataSlots. The DataSlots reference is
 * fetched in Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemSpawnMergeGames : UIBase, IUIItem, IDroppableObject
    {
        [SerializeField] private Toggle toggle;
        public int ID { get; set; }

        private DataSlots dataSlots;

        private void Start()
        {
            dataSlots = GetDatas<DataSlots>(ReferenceType.Slots);
        }

        public UIItemType ItemType => UIItemType.ItemSpawn;

        public void DestroySelf() => Destroy(gameObject);

        public void Initialize(params object[] parameters)
        {
            toggle.isOn = parameters.Get<bool>(0);
        }

        /// <summary>
        /// Sets the toggle from outside without rebuilding the item.
        /// </summary>
        public void SetActive(bool value)
        {
            toggle.isOn = value;
        }

        public void Move(int index)
        {
        }

        public void OnDrop() => Instance<IDragAndDropController>(StaticType.DragAndDropController).DropObject(this);

        public void OnDropObject(IDraggableObject draggableObject)
        {
            if (draggableObject.Type == DraggableObjectType.Unit)
            {
                // A drop over the limit is ignored, and the unit keeps its state.
                if (!CheckAvailable()) return;

                ItemUnitMergeGames draggableItemUnit = (ItemUnitMergeGames)draggableObject;
                draggableItemUnit.DataSlot.SetState(UnitState.Busy);
            }
        }

        /// <summary>
        /// Counts slots that hold a unit and are Busy. With Spawns = 3 and two such slots the drop
        /// is allowed; with three it is refused.
        /// </summary>
        private bool CheckAvailable()
        {
            int cuunt = 0;
            foreach (DataSlot slot in dataSlots.Items)
                if (slot.DataUnit != null && slot.State == UnitState.Busy) cuunt++;
            return dataSlots.Spawns > cuunt;
        }
    }
}
