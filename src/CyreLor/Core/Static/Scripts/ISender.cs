namespace CyreLor
{
    /// <summary>
    /// Отправитель сообщений своим подписчикам.
    /// </summary>
    public interface ISender
    {
        void AddSubscriber(ISubscriber subscriber);

        void RemoveSubscriber(ISubscriber subscriber);

        void Event(Message message, params object[] parameters);
    }
}
