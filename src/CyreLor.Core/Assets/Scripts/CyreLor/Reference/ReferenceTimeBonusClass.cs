using System;

namespace CyreLor
{
    /// <summary>
    /// Конфиг временного бонуса класса (данные: DataTimeBonusClass).
    /// </summary>
    [Serializable]
    public class ReferenceTimeBonusClass : ReferenceTimeBonus
    {
    }
}
