/*
 * Tween targets, numbered Scale 0 through Rotate 4.
 */
namespace CyreLor
{
    public enum TweenParameter
    {
        Scale,
        Rotation,
        Position,
        EulerAngles,
        Rotate
    }
}
