namespace CyreLor
{
    /// <summary>
    /// Состояние игры между загрузками сцен.
    /// </summary>
    public interface IGameStateHandler
    {
        /// <summary>
        /// Страница, открытая перед уходом со сцены.
        /// </summary>
        Page LastPage { get; }
    }
}
