/*
 * Unit states. Hidden is 0, so a default unit state is Hidden.
 */
namespace CyreLor
{
    public enum UnitState
    {
        Hidden,
        Normal,
        Busy
    }
}
