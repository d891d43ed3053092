namespace CyreLor
{
    /// <summary>
    /// Загрузка сцен (карт).
    /// </summary>
    public interface ISceneManager : IStatic, ISender
    {
        /// <summary>
        /// Загружена ли боевая карта.
        /// </summary>
        bool InBattle { get; }
    }
}
