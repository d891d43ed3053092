/*
 * Box kinds. Usual is 0, so it is the default value.
 */
namespace CyreLor
{
    public enum UnitBoxType
    {
        Usual,
        Shop,
        Gold,
        Generated,
        Bought
    }
}
