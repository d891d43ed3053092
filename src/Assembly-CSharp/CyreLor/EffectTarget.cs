/*
 * Moments an effect is tied to: hit, kill, pick-up, shot, stop.
 */
namespace CyreLor
{
    public enum EffectTarget
    {
        Hit,
        Kill,
        PickUp,
        Shot,
        Stop
    }
}
