/*
 * Idle income collection ways: through ads, or normal.
 */
namespace CyreLor
{
    public enum IdleIncomeCollectType
    {
        Ads,
        Normal
    }
}
