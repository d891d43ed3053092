namespace CyreLor.UI
{
    /// <summary>
    /// Объект, который можно перетаскивать (DragAndDropController).
    /// </summary>
    public interface IDraggableObject
    {
        DraggableObjectType Type { get; }

        /// <summary>Иконка, которую показывает PanelDrag под пальцем.</summary>
        string Icon { get; }
    }
}
