/*
 * Declares no members, so a variable of it holds only zero.
 */
namespace CyreLor
{
    public enum MapTheme
    {
    }
}
