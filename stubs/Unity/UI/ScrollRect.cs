// Stand-in for UnityEngine.UI.ScrollRect: its scroll position as normalized values and its velocity; no content moves.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        // Starts at the top left, as a scroll view's content usually does.
        private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
        private Vector2 m_Velocity;

        public bool vertical
        {
            get => m_Vertical;
            set => m_Vertical = value;
        }

        public Vector2 normalizedPosition
        {
            get => m_NormalizedPosition;
            set => SetNormalizedPosition(value.x, value.y);
        }

        public float horizontalNormalizedPosition
        {
            get => m_NormalizedPosition.x;
            set => SetNormalizedPosition(value, m_NormalizedPosition.y);
        }

        public float verticalNormalizedPosition
        {
            get => m_NormalizedPosition.y;
            set => SetNormalizedPosition(m_NormalizedPosition.x, value);
        }

        private void SetNormalizedPosition(float x, float y)
        {
            if (m_NormalizedPosition.x == x && m_NormalizedPosition.y == y)
                return;
            m_NormalizedPosition = new Vector2(x, y);
            // Fires onValueChanged at once, inside the setter; Unity fires it from LateUpdate,
            // after the content has moved.
            m_OnValueChanged.Invoke(m_NormalizedPosition);
        }

        public virtual void StopMovement() => m_Velocity = Vector2.zero;
    }
}
