using System;
using System.Collections.Generic;

namespace CyreLor
{
    /// <summary>
    /// Конфиг временного бонуса класса (данные: DataTimeBonusClass).
    /// </summary>
    [Serializable]
    public class ReferenceTimeBonusClass : ReferenceTimeBonus
    {
        public ReferenceTimeBonusClass(Dictionary<string, object> dictionary) : base(dictionary) { }
        public ReferenceTimeBonusClass() { }
    }
}
