namespace CyreLor
{
    /// <summary>
    /// Реакция на попадания и гибель (подписчик системы здоровья).
    /// </summary>
    public interface IHitHandler : ISubscriber
    {
    }
}
