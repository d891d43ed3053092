/*
 * Three text properties: Color 0, Size 1 and Style 2.
 */
namespace CyreLor
{
    public enum TextParameter
    {
        Color,
        Size,
        Style
    }
}
