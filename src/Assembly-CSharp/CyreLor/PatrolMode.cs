/*
 * Patrol modes; Cycle is the single member and the default.
 */
namespace CyreLor
{
    public enum PatrolMode
    {
        Cycle
    }
}
