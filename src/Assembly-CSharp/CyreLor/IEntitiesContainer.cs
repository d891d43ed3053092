namespace CyreLor
{
    /// <summary>
    /// Предметы магазина игрока и выбранное в каждом слоте.
    /// </summary>
    public interface IEntitiesContainer
    {
        /// <summary>Выбранное оружие этого типа или null.</summary>
        IShopEntity GetSelectedWeapon(ItemShopType type);
    }
}
