using System;

namespace CyreLor
{
    /// <summary>
    /// Ранг (уровень) игрока.
    /// </summary>
    public interface IRank
    {
        long Level { get; }

        string Icon { get; }

        /// <summary>
        /// Опыт внутри уровня: от 0 до стоимости уровня.
        /// </summary>
        Clamper Expa { get; set; }

        ReferencePrices Rewards { get; }

        /// <summary>
        /// Вызывается при изменении опыта.
        /// </summary>
        Action OnUpdate { get; set; }
    }
}
