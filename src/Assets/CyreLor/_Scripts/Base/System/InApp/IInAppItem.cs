namespace CyreLor
{
    /// <summary>
    /// Товар магазина платформы: цена в валюте игрока.
    /// </summary>
    public interface IInAppItem
    {
        string Price { get; }

        decimal LocalizedPrice { get; }

        string ISO { get; }
    }
}
