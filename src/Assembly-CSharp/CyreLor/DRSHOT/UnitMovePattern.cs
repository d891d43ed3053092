/*
 * Two movement patterns. Run is 0, so it is the default value.
 */
namespace CyreLor.DRSHOT
{
    public enum UnitMovePattern
    {
        Run,
        Jump
    }
}
