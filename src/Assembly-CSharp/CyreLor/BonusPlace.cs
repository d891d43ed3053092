/*
 * Places where a bonus applies: boosts, sale, or shop.
 */
namespace CyreLor
{
    public enum BonusPlace
    {
        Boosts,
        Sale,
        Shop
    }
}
