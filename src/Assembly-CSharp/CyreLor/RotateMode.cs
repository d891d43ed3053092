/*
 * Four rotation modes numbered 0 to 3. Fast is the default value.
 */
namespace CyreLor
{
    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }
}
