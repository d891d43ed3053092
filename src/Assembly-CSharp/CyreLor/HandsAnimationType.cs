/*
 * Hand animation kinds; None is zero, then Idle.
 */
namespace CyreLor
{
    public enum HandsAnimationType
    {
        None,
        Idle
    }
}
