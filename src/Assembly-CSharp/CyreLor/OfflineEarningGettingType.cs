/*
 * Ways to take offline earnings: ads, gems, or the usual way.
 */
namespace CyreLor
{
    public enum OfflineEarningGettingType
    {
        Ads,
        Gems,
        Usual
    }
}
