namespace CyreLor
{
    /// <summary>
    /// Предмет магазина (оружие, снаряжение).
    /// </summary>
    public interface IShopEntity
    {
        /// <summary>Ключ локализации названия.</summary>
        string Title { get; }
    }
}
