namespace CyreLor
{
    /// <summary>
    /// Получатель сообщений с типом сообщения T.
    /// </summary>
    public interface ISubscriber<T>
    {
    }
}
