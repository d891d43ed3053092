/*
 * Random bonus kinds: Earning (zero) or GoldBox.
 */
namespace CyreLor
{
    public enum RandomBonusType
    {
        Earning,
        GoldBox
    }
}
