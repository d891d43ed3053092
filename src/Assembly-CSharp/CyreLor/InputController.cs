/*
 * Each frame, the left mouse button or a touch acts as a virtual stick. The arrow keys are added
 * to it, the sum is clamped, and the two axes are broadcast. Then the down, held and up phases of
 * four mapped keys are broadcast.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Ввод (StaticType.Input): каждый кадр шлёт подписчикам Message.Axis (Horizontal, Vertical) от экранного джойстика —
    /// смещения пальца от точки касания в долях radius — и от стрелок, и Message.Button (Down, Press, Up) клавиш кнопок.
    /// </summary>
    public class InputController : StaticBehaviour
    {
        /// <summary>
        /// Drag distance in screen pixels that gives full deflection; with 100, dragging 50 px
        /// right gives 0.5.
        /// </summary>
        [SerializeField]
        private float radius = 100f;

        /// <summary>
        /// Left and right arrows are here and also feed the horizontal axis, so they drive both the
        /// axis and button messages; up and down arrows feed only the axis.
        /// </summary>
        private static readonly Dictionary<KeyCode, ButtonKey> buttons = new Dictionary<KeyCode, ButtonKey>
        {
            { KeyCode.E, ButtonKey.Use },
            { KeyCode.Tab, ButtonKey.Tab },
            { KeyCode.LeftArrow, ButtonKey.LeftArrow },
            { KeyCode.RightArrow, ButtonKey.RightArrow }
        };

        /// <summary>
        /// One dictionary is refilled and passed every frame rather than a new one being allocated.
        /// </summary>
        private readonly Dictionary<int, float> axes = new Dictionary<int, float>();
        private Vector2 touchOrigin;

        public override StaticType StaticType => StaticType.Input;

        private void Update()
        {
            var stick = Vector2.zero;
            // The origin is taken only on the press frame, so later frames measure the drag from
            // where the touch began.
            if (Input.GetMouseButtonDown(0))
                touchOrigin = Input.mousePosition;
            if (Input.GetMouseButton(0))
            {
                stick = ((Vector2)Input.mousePosition - touchOrigin) / radius;
                // Keeps the stick inside the unit circle: a drag of (150, 0) gives (1.5, 0), which
                // becomes (1, 0); a drag of (80, 80) has magnitude 1.13 and becomes about (0.71,
                // 0.71).
                if (stick.magnitude > 1f)
                    stick = stick.normalized;
            }

            // Stick and keys are summed and then clamped, so stick 0.7 plus the right arrow gives
            // 1.7, which clamps to 1, while holding both arrows cancels them out.
            axes[Axis.Horizontal.Index()] = Mathf.Clamp(stick.x + Key(KeyCode.RightArrow) - Key(KeyCode.LeftArrow), -1f, 1f);
            axes[Axis.Vertical.Index()] = Mathf.Clamp(stick.y + Key(KeyCode.UpArrow) - Key(KeyCode.DownArrow), -1f, 1f);
            Event(Message.Axis, axes);

            foreach (var button in buttons)
            {
                // GetKey is also true on the frame GetKeyDown fires, so a key sends Down and Press
                // in the same frame; on the release frame it sends only Up.
                if (Input.GetKeyDown(button.Key))
                    Event(Message.Button, button.Value, ButtonMode.Down);
                if (Input.GetKey(button.Key))
                    Event(Message.Button, button.Value, ButtonMode.Press);
                if (Input.GetKeyUp(button.Key))
                    Event(Message.Button, button.Value, ButtonMode.Up);
            }
        }

        private static float Key(KeyCode key)
        {
            return Input.GetKey(key) ? 1f : 0f;
        }
    }
}
