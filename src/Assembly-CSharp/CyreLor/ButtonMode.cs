/*
 * Key phase sent with Message.Button; InputController never sends None.
 */
namespace CyreLor
{
    public enum ButtonMode
    {
        None,
        Down,
        Press,
        Up
    }
}
