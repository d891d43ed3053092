namespace CyreLor
{
    /// <summary>
    /// Подписчик запросов анимации (Message.AnimationRequest) от IAnimatorHandler.
    /// </summary>
    public interface IAnimatorSubscriber : ISubscriber
    {
    }
}
