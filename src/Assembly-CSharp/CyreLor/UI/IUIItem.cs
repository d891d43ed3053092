namespace CyreLor
{
    /// <summary>
    /// Элемент интерфейса, создаваемый ItemsFactory по UIItemType.
    /// </summary>
    public interface IUIItem
    {
        UIItemType ItemType { get; }

        void Initialize(params object[] parameters);

        void DestroySelf();
    }
}
