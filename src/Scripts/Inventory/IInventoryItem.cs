namespace CyreLor
{
    /// <summary>
    /// Предмет инвентаря: лежит в слоте своего типа, весит Weight; Drop — выбросить из инвентаря.
    /// </summary>
    public interface IInventoryItem : ISender
    {
        int Id { get; }

        ItemShopType ItemType { get; }

        int Weight { get; }

        void Drop();
    }
}
