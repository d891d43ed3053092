namespace CyreLor
{
    public static class AxisExtensions
    {
        /// <summary>
        /// Имя оси в Input Manager ("Mouse_X" -> "Mouse X").
        /// </summary>
        public static string Name(this Axis axis)
        {
            return axis.ToString().Replace('_', ' ');
        }

        /// <summary>
        /// Ключ оси в словаре осей сообщения Message.Axis.
        /// </summary>
        public static int Index(this Axis axis)
        {
            return (int)axis;
        }
    }
}
