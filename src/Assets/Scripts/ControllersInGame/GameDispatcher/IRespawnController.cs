using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Точки появления команд на карте.
    /// </summary>
    public interface IRespawnController
    {
        /// <summary>
        /// Команда локального игрока.
        /// </summary>
        const int MyTeam = 0;

        /// <summary>
        /// Точка команды team (-1 - любая), свободная в радиусе distance.
        /// </summary>
        Transform GetPoint(int team, float distance);

        /// <summary>
        /// До count точек команды team в радиусе distance от position.
        /// </summary>
        List<Transform> GetNear(int team, Vector3 position, float distance, int count);
    }
}
