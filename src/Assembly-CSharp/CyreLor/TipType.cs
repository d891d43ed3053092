/*
 * Tip categories. None is -1, so the default value is Weapon at 0.
 */
namespace CyreLor
{
    public enum TipType
    {
        None = -1,
        Weapon,
        Map,
        Ability,
        Shop
    }
}
