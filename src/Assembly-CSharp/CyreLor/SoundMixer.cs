/*
 * Sound groups, with None at 0 and UI through Music at 1 to 7.
 */
namespace CyreLor
{
    public enum SoundMixer
    {
        None,
        UI,
        Engine,
        Effect,
        Hit,
        Explosion,
        Shot,
        Music
    }
}
