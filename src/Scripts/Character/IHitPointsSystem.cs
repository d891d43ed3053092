using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Система здоровья бойца: очки здоровья, урон по коллайдерам, возрождение; рассылает Message.Destroy и Message.Respawn.
    /// </summary>
    public interface IHitPointsSystem : ISender, ISubscriber
    {
        int Team { get; }

        Clamper HitPoints { get; }

        /// <summary>Множители урона по коллайдерам бойца.</summary>
        Dictionary<Collider, ColliderDependence> Dependencies { get; }

        /// <returns>true, если боец погиб от этого урона</returns>
        bool Damage(int performerId, int colliderType, float damage);

        void RespawnComplete();
    }
}
