/*
 * Tracks the one object being dragged: StartDragObject sets it and EndDragObject clears it. Each
 * change is reported to OnSetDraggable listeners and to the UI as Message.DragEvent, with null
 * meaning that dragging ended.
 */
using System;

namespace CyreLor.UI
{
    /// <summary>
    /// Держит перетаскиваемый объект, отдаёт его объекту, на который его бросили, и сообщает UI (Message.DragEvent).
    /// </summary>
    public class DragAndDropController : StaticBehaviour, IDragAndDropController
    {
        private IDraggableObject draggableObject;

        public event Action<IDraggableObject> OnSetDraggable;

        public override StaticType StaticType => StaticType.DragAndDropController;

        public void StartDragObject(IDraggableObject draggableObject)
        {
            SetDraggable(draggableObject);
        }

        public void EndDragObject(IDraggableObject draggableObject)
        {
            // An end call from any object other than the current one is ignored, so it cannot
            // cancel a newer drag.
            if (this.draggableObject != draggableObject)
                return;

            SetDraggable(null);
        }

        public void DropObject(IDroppableObject droppableObject)
        {
            // Nothing happens when nothing is being dragged or the target is the dragged object
            // itself. Dropping does not clear the drag.
            if (draggableObject == null || droppableObject == draggableObject)
                return;

            droppableObject.OnDropObject(draggableObject);
        }

        private void SetDraggable(IDraggableObject draggableObject)
        {
            this.draggableObject = draggableObject;

            OnSetDraggable?.Invoke(draggableObject);
            Reaction(StaticType.UI, Message.DragEvent, draggableObject);
        }
    }
}
