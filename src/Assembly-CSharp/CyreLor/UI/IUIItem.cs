namespace CyreLor
{
    /// <summary>
    /// Элемент интерфейса, создаваемый ItemsFactory по UIItemType.
    /// </summary>
    public interface IUIItem
    {
        /// <summary>
        /// ItemSlot expects its DataSlotFarm at index zero of parameters.
        /// </summary>
        void Initialize(params object[] parameters);

        void DestroySelf();
    }
}
