/*
 * Boost icon kinds; None is the single member and the zero value.
 */
namespace CyreLor
{
    public enum BoostIconType
    {
        None
    }
}
