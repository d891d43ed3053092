/*
 * Result screen contexts; PlayerDead is the single member and default.
 */
namespace CyreLor
{
    public enum ResultContext
    {
        PlayerDead
    }
}
