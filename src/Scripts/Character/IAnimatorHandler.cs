namespace CyreLor
{
    /// <summary>
    /// Источник запросов анимации (Message.AnimationRequest) для подписчиков - аниматора, коллайдера.
    /// </summary>
    public interface IAnimatorHandler : ISender, ISubscriber
    {
    }
}
