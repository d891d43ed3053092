namespace CyreLor
{
    /// <summary>
    /// Очередь запросов (страницы, уведомления): следующий отправляется, когда интерфейс вернулся на основную страницу.
    /// </summary>
    public interface IEventsQueue
    {
        /// <param name="single">не добавлять, если такой же запрос уже ждёт в очереди</param>
        void AddToQueue(StaticType type, Message message, bool single, params object[] parameters);

        void RemoveFromQueue(Page page);
    }
}
