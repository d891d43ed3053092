/*
 * Unit action kinds, numbered Moved at 0 through GeneratedGold at 6.
 */
namespace CyreLor
{
    public enum UnitAction
    {
        Moved,
        Merged,
        Bought,
        BoughtFast,
        Generated,
        Removed,
        GeneratedGold
    }
}
