/*
 * Holds only None, so every value of this type is 0 unless cast.
 */
namespace CyreLor
{
    public enum SoundContinuousType
    {
        None
    }
}
