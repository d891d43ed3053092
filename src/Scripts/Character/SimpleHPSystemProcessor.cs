/*
 * Turns a hit into damage on the hit points system given in Init, which must be called before
 * Process or Respawn.
 */
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Простой обработчик: урон = HP удара * множитель коллайдера; свои не ранят; возрождение с полным здоровьем.
    /// </summary>
    public class SimpleHPSystemProcessor : IHPSystemProcessor
    {
        private IHitPointsSystem system;

        public void Init(IHitPointsSystem system)
        {
            this.system = system;
        }

        public void Process(int performerId, Collider collider, Settings parameters, int team)
        {
            // Hits from the system's own team are ignored entirely.
            if (team == system.Team)
            {
                return;
            }

            float damageFactor = 1f;
            ColliderType colliderType = ColliderType.Body;
            // A null collider, or one without an entry, counts as Body with factor 1. For example,
            // a hit with HP 10 on a head collider with factor 2 deals 20 as Head.
            if (collider != null && system.Dependencies.TryGetValue(collider, out ColliderDependence dependence))
            {
                damageFactor = dependence.DamageFactor;
                colliderType = dependence.Type;
            }

            system.Damage(performerId, (int)colliderType, parameters[SettingName.HP].current * damageFactor);
        }

        public void Respawn()
        {
            system.HitPoints.Refresh();
            system.RespawnComplete();
        }
    }
}
