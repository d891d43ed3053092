/*
 * Console cheat identifiers. None comes first, so the default value of this type is None.
 */
namespace CyreLor.CONSOLE
{
    public enum Cheat
    {
        None,
        Debug,
        Credits,
        Expa,
        Suicide,
        GameType,
        SetMap,
        Slomo
    }
}
