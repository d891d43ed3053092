/*
 * Builds the slot grid from the player's slot data. On start, and whenever the data collection
 * changes, it destroys the old rows and slots and recreates them in rows of slotsInRow. It adds
 * one extra empty slot while fewer than MaxSlots exist. Dictionary maps each data slot to its UI
 * element and is rebuilt along with them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.UI
{
    /// <summary>
    /// Поле слотов: ряды слотов игрока и слот «+» для покупки нового.
    /// </summary>
    public class PanelSlots : UIBase
    {
        [SerializeField]
        private Transform rowsRoot;

        [SerializeField]
        private int slotsInRow = 4;

        [SerializeField]
        private int slotWidth = 200;

        [SerializeField]
        private int slotHeight = 200;

        private DataSlots dataSlots;

        private readonly List<IUIItem> items = new List<IUIItem>();

        /// <summary>
        /// A starting value of -1 forces the first build even when there are no slots.
        /// </summary>
        private int lastCount = -1;

        /// <summary>
        /// Элемент интерфейса каждого слота.
        /// </summary>
        public Dictionary<DataSlot, MonoBehaviour> Dictionary { get; } = new Dictionary<DataSlot, MonoBehaviour>();

        private void Start()
        {
            dataSlots = GetDatas<DataSlots>(ReferenceType.Slots);
            if (dataSlots != null)
            {
                dataSlots.OnChangedCollection += UpdateSlots;
                UpdateSlots();
            }
        }

        private void OnDestroy()
        {
            if (dataSlots != null)
            {
                dataSlots.OnChangedCollection -= UpdateSlots;
            }
        }

        /// <summary>
        /// Перестраивает ряды, когда меняется число слотов.
        /// </summary>
        private void UpdateSlots()
        {
            // Only a change in the slot count triggers a rebuild; changes inside existing slots
            // leave the UI as it is.
            if (lastCount == dataSlots.Items.Count)
            {
                return;
            }
            lastCount = dataSlots.Items.Count;

            foreach (var item in items)
            {
                item.DestroySelf();
            }
            items.Clear();
            Dictionary.Clear();

            // For example, 5 slots with MaxSlots 8 and 4 per row give 6 elements in two rows, the
            // last being the empty "+" slot.
            int count = dataSlots.Items.Count + (dataSlots.Items.Count < dataSlots.Reference.MaxSlots ? 1 : 0);
            Transform row = null;
            for (int i = 0; i < count; i++)
            {
                if (i % slotsInRow == 0)
                {
                    IUIItem rowItem = UIItemType.ItemSlotsRow.Create(rowsRoot, i / slotsInRow);
                    items.Add(rowItem);
                    row = ((MonoBehaviour)rowItem).transform;
                }

                DataSlot dataSlot = i < dataSlots.Items.Count ? (DataSlot)dataSlots.Items[i] : null;
                IUIItem slot = UIItemType.ItemSlot.Create(row, slotWidth, slotHeight, dataSlot);
                // The extra slot has no data, so it is not added to Dictionary.
                if (dataSlot != null)
                {
                    Dictionary[dataSlot] = (MonoBehaviour)slot;
                }
            }
        }
    }
}
