using System;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Точка появления на карте и её команда (RespawnController).
    /// </summary>
    [Serializable]
    public class RespawnPoint
    {
        [SerializeField]
        private int team;
        [SerializeField]
        private Transform point;

        public int Team => team;
        public Transform Point => point;
    }
}
