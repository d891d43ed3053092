using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Точки появления команд на карте (StaticType.RespawnController). Точка команды игрока (MyTeam) — база в лобби.
    /// Точка свободна, если в радиусе distance нет коллайдеров слоёв mask.
    /// </summary>
    public class RespawnController : StaticBehaviour, IRespawnController
    {
        [SerializeField]
        private RespawnPoint[] points = new RespawnPoint[0];
        [SerializeField]
        private LayerMask mask;

        private readonly Collider[] found = new Collider[1];

        public override StaticType StaticType => StaticType.RespawnController;

        /// <summary>Случайная из свободных точек команды team (-1 - любой), а если свободных нет - случайная из них.</summary>
        public Transform GetPoint(int team, float distance)
        {
            var teamPoints = Points(team);
            var free = teamPoints.FindAll(point => Physics.OverlapSphereNonAlloc(point.position, distance, found, mask) == 0);
            return (free.Count > 0 ? free : teamPoints).RandomElement();
        }

        /// <summary>Ближайшие к position, не дальше distance, точки команды team (-1 - любой), не больше count.</summary>
        public List<Transform> GetNear(int team, Vector3 position, float distance, int count)
        {
            var near = Points(team).FindAll(point => Vector3.Distance(point.position, position) <= distance);
            near.Sort((a, b) => Vector3.Distance(a.position, position).CompareTo(Vector3.Distance(b.position, position)));
            if (near.Count > count)
                near.RemoveRange(count, near.Count - count);
            return near;
        }

        private List<Transform> Points(int team)
        {
            var list = new List<Transform>();
            foreach (var point in points)
            {
                if (team == -1 || point.Team == team)
                    list.Add(point.Point);
            }
            return list;
        }
    }
}
