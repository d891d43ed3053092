using System.Collections.Generic;

namespace CyreLor
{
    /// <summary>
    /// Слот инвентаря: предметы одного типа; MaxSize &lt; 0 — без ограничения.
    /// </summary>
    public interface IInventorySlot
    {
        /// <summary>Последний положенный предмет.</summary>
        IInventoryItem Current { get; }

        List<IInventoryItem> Items { get; }

        int MaxSize { get; }

        int CurrentSize { get; }

        void AddItem(IInventoryItem item);

        void DropItem(IInventoryItem item);
    }
}
