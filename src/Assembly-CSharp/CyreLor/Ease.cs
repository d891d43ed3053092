/*
 * Easing curve kinds; their integer values are explicit and not consecutive.
 */
namespace CyreLor
{
    public enum Ease
    {
        Linear = 1,
        InSine = 2,
        OutSine = 3,
        InQuad = 5,
        OutQuad = 6,
        InCubic = 8,
        OutCubic = 9,
        OutQuart = 12,
        OutBounce = 30
    }
}
