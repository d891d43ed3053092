using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Поиск пути (StaticType.Navigation). Навигационной сетки нет, карта открыта: путь — прямая от from до to.
    /// </summary>
    public class Navigation : StaticBehaviour, INavigation
    {
        public override StaticType StaticType => StaticType.Navigation;

        /// <summary>Начало пути, затем его конец до заполнения way (ИИ идёт по way до его конца); число точек пути.</summary>
        public int GetWayNonAlloc(Vector3 from, Vector3 to, BOTS.AI ai, Vector3[] way)
        {
            if (way == null || way.Length == 0)
                return 0;

            way[0] = from;
            for (int i = 1; i < way.Length; i++)
                way[i] = to;
            return Mathf.Min(way.Length, 2);
        }
    }
}
