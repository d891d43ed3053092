/*
 * Harvest behaviours: Clone, or JumpRandom.
 */
namespace CyreLor
{
    public enum HarvestType
    {
        Clone,
        JumpRandom
    }
}
