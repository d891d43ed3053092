/*
 * Draws the icon of the object being dragged and keeps it under the pointer. It listens for
 * DragEvent messages on the UI channel. A non-null object shows its icon and starts following the
 * mouse; null hides the icon and stops following.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class PanelDrag : UIBase, ISubscriber
    {
        [SerializeField]
        private RectTransform rect;
        [SerializeField]
        private Image icon;

        [SerializeField]
        private bool drag;

        public virtual string Description
        {
            get
            {
                return $"[PanelDrag] {name}";
            }
            set
            {
                name = value;
            }
        }

        public virtual void Reaction(Message message, params object[] parameters)
        {
            if (message == Message.DragEvent)
            {
                OnDragEvent(parameters.Get<IDraggableObject>(0));
            }
        }

        private void Start()
        {
            AddSubscriber(StaticType.UI, this);
        }

        private void OnDestroy()
        {
            RemoveSubscriber(StaticType.UI, this);
        }

        private void OnDragEvent(IDraggableObject draggableObject)
        {
            if (draggableObject != null)
            {
                // Moved to the last sibling so the dragged icon is drawn over the other elements.
                rectTransform.SetAsLastSibling();
                // Keeps the previous sprite when the object's icon fails to load.
                icon.sprite = ResourcesLoader.Load<Sprite>(draggableObject.Icon) ?? icon.sprite;
            }


            // A null object ends the drag: the flag clears, Update stops moving the rect, and the
            // icon is hidden.
            drag = draggableObject != null;
            this.icon.gameObject.SetActive(drag);
        }

        private void Update()
        {
            if (drag)
            {
                // The mouse position is converted to UI coordinates each frame while dragging.
                rect.anchoredPosition = Input.mousePosition.ToUI();
            }
        }
    }
}
