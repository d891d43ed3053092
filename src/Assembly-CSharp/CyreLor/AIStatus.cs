/*
 * AI mood states; Calmness is zero, so it is the default.
 */
namespace CyreLor
{
    public enum AIStatus
    {
        Calmness,
        Aggression
    }
}
