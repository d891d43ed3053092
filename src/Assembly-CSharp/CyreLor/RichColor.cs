/*
 * Colour names, numbered in sequence from Aqua at 0 except where values are set explicitly.
 */
namespace CyreLor
{
    public enum RichColor
    {
        Aqua,
        Black,
        Blue,
        Brown,
        /// <summary>
        /// The explicit values leave 4 and 6 without a name, so Green is 7 and Yellow ends at 21.
        /// </summary>
        Darkblue = 5,
        Green = 7,
        Grey,
        Lightblue,
        Lime,
        Magenta,
        Maroon,
        Navy,
        Olive,
        Orange,
        Purple,
        Red,
        Silver,
        Teal,
        White,
        Yellow
    }
}
