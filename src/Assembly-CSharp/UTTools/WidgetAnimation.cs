/*
 * Widget animation kinds. None is 0, and Typing through Fill are 1 to 6.
 */
namespace UTTools
{
    public enum WidgetAnimation
    {
        None,
        Typing,
        Alpha,
        Scale,
        Rotation,
        ValueIncrement,
        Fill
    }
}
