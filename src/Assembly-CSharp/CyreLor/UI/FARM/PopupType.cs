/*
 * Farm popup kinds, with None at 0 through Plants at 10.
 */
namespace CyreLor.UI.FARM
{
    public enum PopupType
    {
        None,
        Profits,
        Interval,
        Purchase,
        Box,
        Gold,
        Gems,
        Seeds,
        TimeWarp,
        Permanent,
        Plants
    }
}
