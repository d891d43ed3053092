/*
 * Character animation types; None is zero, so it is the default.
 */
namespace CyreLor
{
    public enum AnimationType
    {
        None,
        Crouch
    }
}
