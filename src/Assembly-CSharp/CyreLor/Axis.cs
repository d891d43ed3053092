/*
 * Input axes; InputController fills only Horizontal and Vertical each frame.
 */
namespace CyreLor
{
    public enum Axis
    {
        Horizontal,
        Vertical,
        Mouse_X,
        Mouse_Y
    }
}
