namespace CyreLor
{
    /// <summary>
    /// Рассылка сетевых событий всем игрокам комнаты.
    /// </summary>
    public interface INetEventsDispatcher
    {
        /// <summary>
        /// Sends to every player in the room; parameters may be empty.
        /// </summary>
        void RaiseEventAll(NetEvent netEvent, params object[] parameters);
    }
}
