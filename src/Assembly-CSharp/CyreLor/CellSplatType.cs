/*
 * Cell splat kinds; Key is the single member and the default.
 */
namespace CyreLor
{
    public enum CellSplatType
    {
        Key
    }
}
