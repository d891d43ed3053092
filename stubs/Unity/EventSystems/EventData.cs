// Stand-in for the event data of UnityEngine.EventSystems: what the player fills for a tap or a drag.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Event data: a used flag, the EventSystem's selection, pointer state and raycast hits.
    /// </summary>
    public abstract class AbstractEventData
    {
        protected bool m_Used;

        public virtual bool used => m_Used;

        public virtual void Reset() => m_Used = false;

        public virtual void Use() => m_Used = true;
    }

    public class BaseEventData : AbstractEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }

        public GameObject selectedObject
        {
            get => m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null;
            set => m_EventSystem?.SetSelectedGameObject(value);
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public List<GameObject> hovered = new List<GameObject>();
        /// <summary>
        /// Starts eligible for a click, with clickCount 1, unlike Unity, whose constructor sets
        /// false and 0.
        /// </summary>
        public bool eligibleForClick { get; set; } = true;
        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 scrollDelta { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; } = 1;
        public bool dragging { get; set; }
        public bool useDragThreshold { get; set; } = true;
        public InputButton button { get; set; } = InputButton.Left;
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public float distance;
        public float index;
        public int depth;
        public int sortingLayer;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
        public Vector2 screenPosition;

        /// <summary>
        /// Needs only a GameObject here, while Unity also requires a raycaster module.
        /// </summary>
        public bool isValid => gameObject != null;

        public void Clear() => this = default;

        public override string ToString() => gameObject != null ? "Name: " + gameObject.name : "";
    }
}
