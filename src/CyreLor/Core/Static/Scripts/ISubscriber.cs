namespace CyreLor
{
    /// <summary>
    /// Получатель сообщений шины.
    /// </summary>
    public interface ISubscriber
    {
        void Reaction(Message message, params object[] parameters);
    }
}
