namespace CyreLor.UI
{
    /// <summary>
    /// Объект, на который можно бросить перетаскиваемый объект.
    /// </summary>
    public interface IDroppableObject
    {
        void OnDropObject(IDraggableObject draggableObject);
    }
}
