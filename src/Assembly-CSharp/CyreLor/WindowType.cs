/*
 * Window kinds. None is 0, and Settings through Main are 1 to 5.
 */
namespace CyreLor
{
    public enum WindowType
    {
        None,
        Settings,
        Menu,
        Indicators,
        Result,
        Main
    }
}
