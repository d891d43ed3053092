using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Поиск пути (StaticType.Navigation).
    /// </summary>
    public interface INavigation
    {
        /// <summary>Пишет точки пути от from до to в way (не больше его длины) и возвращает их число.</summary>
        int GetWayNonAlloc(Vector3 from, Vector3 to, BOTS.AI ai, Vector3[] way);
    }
}
