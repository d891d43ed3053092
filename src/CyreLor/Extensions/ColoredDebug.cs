/*
 * Wraps a log message in a Unity rich-text color tag before logging it.
 */
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Лог в консоль цветным текстом (rich text).
    /// </summary>
    public static class ColoredDebug
    {
        public static void Log(string message, Object context, string color)
        {
            // For example, message "ok" with color "green" logs <color=green>ok</color>.
            Debug.Log($"<color={color}>{message}</color>", context);
        }

        public static void Log(string message, Object context, RichColor color)
        {
            Log(message, context, color.ToStringColor());
        }
    }
}
