namespace CyreLor
{
    /// <summary>
    /// Учёт анимаций на сцене для их оптимизации (StaticType.AnimationController).
    /// </summary>
    public interface IAnimationController
    {
    }
}
