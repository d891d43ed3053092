namespace CyreLor
{
    /// <summary>
    /// Сервис рангов (StaticType.RankSystem): текущий ранг по опыту, Message.RankUp подписчикам.
    /// </summary>
    public interface IRankSystem : ISender
    {
        IRank Current { get; }

        /// <summary>
        /// Ранг, которого достигает такой опыт.
        /// </summary>
        IRank GetRank(double experience);
    }
}
