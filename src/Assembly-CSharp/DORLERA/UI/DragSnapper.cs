/*
 * Snaps a ScrollRect to evenly spaced item positions along one axis. Releasing a drag rounds the
 * normalized position to the nearest item. Update then eases toward that item until it is within
 * 0.001, using unscaled time so the time scale does not affect it. Starting a new drag cancels
 * snapping, and ItemCount must be set for any step to exist.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DORLERA.UI
{
    /// <summary>
    /// Листает ScrollRect по элементам: после перетаскивания доводит его до ближайшего элемента, SetItem — до заданного.
    /// </summary>
    public class DragSnapper : MonoBehaviour, IBeginDragHandler, IEndDragHandler
    {
        [SerializeField] private ScrollRect scrollRect;
        [SerializeField] private SnapDirection direction = SnapDirection.Horizontal;
        [SerializeField] private float snapSpeed = 10f;

        private int currentItem;
        private bool snapping;

        public int ItemCount { get; set; }

        private float Position
        {
            get => direction == SnapDirection.Horizontal ? scrollRect.horizontalNormalizedPosition : scrollRect.verticalNormalizedPosition;
            set
            {
                if (direction == SnapDirection.Horizontal)
                    scrollRect.horizontalNormalizedPosition = value;
                else
                    scrollRect.verticalNormalizedPosition = value;
            }
        }

        /// <summary>
        /// Normalized distance between neighbouring items: 5 items give 0.25, and 0 or 1 item gives
        /// 0, so every target is 0.
        /// </summary>
        private float Step => ItemCount > 1 ? 1f / (ItemCount - 1) : 0f;

        public void SetItem(int index)
        {
            // With ItemCount 0 the upper bound becomes 0 instead of -1, so the index is forced to
            // 0.
            currentItem = Mathf.Clamp(index, 0, Mathf.Max(ItemCount - 1, 0));
            snapping = true;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            snapping = false;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // Stops the scroll rect's own inertia so it does not fight the eased movement.
            scrollRect.StopMovement();
            // Position 0.6 with step 0.25 gives 2.4, which selects item 2; Math.Round rounds
            // halves to even, so 2.5 also selects item 2.
            SetItem(Step > 0 ? (int)System.Math.Round(Position / Step) : 0);
        }

        private void Update()
        {
            if (!snapping)
                return;

            float target = currentItem * Step;
            // Each frame moves a share of the remaining distance: speed 10 at 0.016 s covers 16
            // percent of it.
            Position = Mathf.Lerp(Position, target, snapSpeed * Time.unscaledDeltaTime);

            if (Mathf.Abs(Position - target) < 0.001f)
            {
                Position = target;
                snapping = false;
            }
        }
    }
}
