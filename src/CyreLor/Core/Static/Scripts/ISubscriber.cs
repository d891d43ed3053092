namespace CyreLor
{
    /// <summary>
    /// Получатель сообщений шины.
    /// </summary>
    public interface ISubscriber
    {
        string Description { get; }

        void Reaction(Message message, params object[] parameters);
    }
}
