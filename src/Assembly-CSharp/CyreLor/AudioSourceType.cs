/*
 * Audio source kinds; None is the single member declared here.
 */
namespace CyreLor
{
    public enum AudioSourceType
    {
        None,
    }
}
