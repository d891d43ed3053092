/*
 * Bonus kinds; Farm is the single member, so it is the default.
 */
namespace CyreLor
{
    public enum BonusType
    {
        Farm
    }
}
