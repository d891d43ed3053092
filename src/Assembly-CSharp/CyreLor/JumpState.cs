/*
 * Jump phases: Air, Land and Start, with Air as zero.
 */
namespace CyreLor
{
    public enum JumpState
    {
        Air,
        Land,
        Start
    }
}
