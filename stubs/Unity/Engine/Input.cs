// Stand-in for UnityEngine.Input: pointer, touch and key state, set by the player's typed commands.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Escape,
        Space,
        Tab,
        E,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, int> keyDownFrames = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<KeyCode, int> keyUpFrames = new Dictionary<KeyCode, int>();
        private static bool button;
        private static int buttonDownFrame = -1;
        private static int buttonUpFrame = -1;
        private static Vector2 lastPosition;
        private static int moveFrame = -1;

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Always zero in this stub, so scrolling is never reported; Unity reports the mouse wheel.
        /// </summary>
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static bool mousePresent => true;
        public static bool multiTouchEnabled { get; set; }
        /// <summary>
        /// The single touch is made from the left mouse button here, while Unity counts real
        /// touches, which are 0 on a desktop.
        /// </summary>
        public static int touchCount => button || buttonUpFrame == Time.frameCount ? 1 : 0;
        public static Touch[] touches => touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) };

        public static Touch GetTouch(int index)
        {
            var phase = buttonDownFrame == Time.frameCount ? TouchPhase.Began
                : buttonUpFrame == Time.frameCount ? TouchPhase.Ended
                : delta == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
            return new Touch { position = mousePosition, deltaPosition = delta, phase = phase };
        }

        // How far the pointer moved this frame (nothing in the frames after a move).
        private static Vector2 delta => moveFrame == Time.frameCount ? (Vector2)mousePosition - lastPosition : Vector2.zero;

        public static bool GetMouseButton(int index) => index == 0 && button;
        public static bool GetMouseButtonDown(int index) => index == 0 && buttonDownFrame == Time.frameCount;
        public static bool GetMouseButtonUp(int index) => index == 0 && buttonUpFrame == Time.frameCount;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keyDownFrames.TryGetValue(key, out var frame) && frame == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => keyUpFrames.TryGetValue(key, out var frame) && frame == Time.frameCount;

        public static float GetAxis(string axisName)
        {
            // Any axis name that contains X or Y gives a tenth of the pointer's movement this
            // frame, and other names give 0; Unity reads the axes set up in the Input Manager.
            return axisName.Contains("X") ? delta.x / 10f : axisName.Contains("Y") ? delta.y / 10f : 0f;
        }

        // --- set by the player, for the next frame ------------------------------------------------------------------

        public static void Press(Vector2 position)
        {
            lastPosition = position;
            mousePosition = position;
            button = true;
            buttonDownFrame = Time.frameCount + 1;
        }

        public static void Move(Vector2 position)
        {
            lastPosition = mousePosition;
            mousePosition = position;
            moveFrame = Time.frameCount + 1;
        }

        public static void Release()
        {
            button = false;
            buttonUpFrame = Time.frameCount + 1;
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held && keys.Add(key))
                keyDownFrames[key] = Time.frameCount + 1;
            if (!held && keys.Remove(key))
                keyUpFrames[key] = Time.frameCount + 1;
        }

        // A new scene starts with nothing pressed: the frames counted before mean nothing once the count starts again.
        internal static void Reset()
        {
            keys.Clear();
            keyDownFrames.Clear();
            keyUpFrames.Clear();
            button = false;
            buttonDownFrame = buttonUpFrame = moveFrame = -1;
        }
    }
}
