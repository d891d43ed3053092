/*
 * Map kinds; Battle is the single member and the default.
 */
namespace CyreLor
{
    public enum MapType
    {
        Battle
    }
}
