using System;

namespace CyreLor.UI
{
    /// <summary>
    /// Перетаскивание (StaticType.DragAndDropController): какой объект тащат и куда его бросили.
    /// </summary>
    public interface IDragAndDropController
    {
        /// <summary>Тащат новый объект; null — перетаскивание закончилось.</summary>
        event Action<IDraggableObject> OnSetDraggable;

        void StartDragObject(IDraggableObject draggableObject);

        void EndDragObject(IDraggableObject draggableObject);

        void DropObject(IDroppableObject droppableObject);
    }
}
