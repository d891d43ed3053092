namespace CyreLor
{
    /// <summary>
    /// Инвентарь персонажа: по кнопке Inventory открывает страницу инвентаря.
    /// </summary>
    public interface IInventory : ISubscriber
    {
    }
}
