/*
 * Shows one slot of the merge grid. Built with a DataSlot, it listens to that slot's OnChangedItem
 * and keeps a child ItemUnitMergeGames under unitRoot that matches the slot's unit. Built without
 * one, it shows the add-slot image, and a click requests the VIP page. Drops reach it through the
 * drag-and-drop controller's DropObject, and OnDropObject moves a dragged unit into this slot only
 * when the slot is empty and the tutorial is complete. The handler added in Initialize is removed
 * in OnDestroy.
 */
using CyreLor.ATTRIBUTES;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemSlotMergeGames : UIBase, IUIItem, IDroppableObject
    {
        [SerializeField] private LayoutElement layoutElement;
        [SerializeField] private Image normalSlot;
        [SerializeField] private Image addSlot;
        [SerializeField] private RectTransform unitRoot;
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private Button button;
        /// <summary>
        /// Sound played after a dragged unit has been moved into this empty slot.
        /// </summary>
        [SerializeField, SoundMixerSelector(SoundMixer.UI)] private int soundPutUnitToSlot = 13;

        public DataSlot DataSlot { get; private set; }
        public int ID { get; set; }
        public UIItemType ItemType => UIItemType.ItemSlot;

        private ItemUnitMergeGames unit;

        public void DestroySelf() => Destroy(gameObject);

        /// <summary>
        /// A null DataSlot marks the add-slot variant: it shows addSlot instead of normalSlot and
        /// is named Slot[+]. Only that variant wires the button to OnClick. OnChangeItem runs once
        /// here, so a slot that already holds a unit gets its child item at once.
        /// </summary>
        public void Initialize(object[] parameters)
        {
            layoutElement.preferredWidth = parameters.Get<int>(0);
            layoutElement.preferredHeight = parameters.Get<int>(1);
            DataSlot = parameters.Get<DataSlot>(0);
            // The handler is attached before the first OnChangeItem call so later unit changes
            // keep the child in sync.
            if (DataSlot != null) DataSlot.OnChangedItem += OnChangeItem;
            normalSlot.gameObject.SetActive(DataSlot != null);
            addSlot.gameObject.SetActive(DataSlot == null);
            OnChangeItem();
            if (DataSlot != null)
                name = $"Slot[{DataSlot.Id}]";
            else
                name = name = $"Slot[+]";
            if (button != null && DataSlot == null)
                button.onClick.AddListener(OnClick);
        }

        private void OnDestroy()
        {
            if (DataSlot != null)
                DataSlot.OnChangedItem -= OnChangeItem;
        }

        /// <summary>
        /// ID: событие добавления нового слота
        /// </summary>
        private void OnClick()
        {
            if (DataSlot == null)
                Reaction(StaticType.UI, Message.RequestPage, Page.VIP);
        }

        /// <summary>
        /// The child is rebuilt only when there is none or its UnitId differs from the slot's;
        /// otherwise it is just refreshed. For example, if the slot changes from unit A to unit B,
        /// the A item is destroyed and a new item is created for B, while a state change that keeps
        /// the same id only calls UpdateInfo.
        /// </summary>
        private void OnChangeItem()
        {
            if (unit == null || unit.UnitId != DataSlot.UnitId)
            {
                if (unit != null)
                {
                    unit.DestroySelf();
                    unit = null;
                }

                if (DataSlot != null && DataSlot.UnitId != null)
                    unit = Create<ItemUnitMergeGames>(UIItemType.ItemUnit, unitRoot, DataSlot);
            }
            else if (unit != null)
                unit.UpdateInfo();

            // A Busy unit dims the whole slot to 0.3 so it reads as taken; every other case shows
            // it at full opacity.
            if (canvasGroup != null)
                canvasGroup.alpha = DataSlot != null && !DataSlot.UnitId.IsNullOrEmpty() && DataSlot.State == UnitState.Busy ? 0.3f : 1f;
        }

        public void Move(int index)
        {
        }

        public void OnDrop() => Instance<IDragAndDropController>(StaticType.DragAndDropController).DropObject(this);

        /// <summary>
        /// Drops are ignored on the add-slot variant, on an occupied slot and before the tutorial
        /// is completed, and only Unit drags are handled.
        /// </summary>
        public void OnDropObject(IDraggableObject draggableObject)
        {
            if (DataSlot == null) return;
            if (DataSlot.UnitId != null) return;
            if (!DataTutorial.IsCompleted) return;
            if (draggableObject.Type == DraggableObjectType.Unit)
            {
                ItemUnitMergeGames draggableItemUnit = (ItemUnitMergeGames)draggableObject;

                // The dragged unit's id is copied into this slot before its source slot is cleared
                // on the next step, so the id is read while it still exists.
                DataSlot.SetUnit(draggableItemUnit.DataSlot.UnitId, UnitAction.Moved);
                draggableItemUnit.DataSlot.SetUnit(null, UnitAction.Removed);

                Instance<ISounds>(StaticType.Sounds).Play(soundPutUnitToSlot);
            }
        }
    }
}
