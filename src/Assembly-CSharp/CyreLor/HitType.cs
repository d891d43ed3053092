/*
 * Hit kinds; None is the single member and the zero value.
 */
namespace CyreLor
{
    public enum HitType
    {
        None
    }
}
