/*
 * Value names. None is 0, and Credits through Money are 1 to 5.
 */
namespace CyreLor
{
    public enum ValutaName
    {
        None,
        Credits,
        Expa,
        Gold,
        Point,
        Money
    }
}
