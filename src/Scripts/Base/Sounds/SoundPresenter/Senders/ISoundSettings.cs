namespace CyreLor
{
    /// <summary>
    /// Набор звуков объекта по целям эффекта (EffectTarget).
    /// </summary>
    public interface ISoundSettings : ISubscriber
    {
        void Play(EffectTarget target);
    }
}
