using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Реестр ColliderInfo по их коллайдерам (StaticType.CollidersContainer): юнит регистрируется своим Collider,
    /// триггеры (Recruiter, Attacker) находят по коснувшемуся коллайдеру его юнит.
    /// </summary>
    public class ColliderInfoContainer : StaticBehaviour, IColliderInfoContainer
    {
        private readonly Dictionary<Collider, ColliderInfo> infos = new Dictionary<Collider, ColliderInfo>();

        public override StaticType StaticType => StaticType.CollidersContainer;

        public void Register(ColliderInfo info)
        {
            infos[info.Collider] = info;
        }

        public void UnRegister(ColliderInfo info)
        {
            if (infos.TryGetValue(info.Collider, out var registered) && registered == info)
                infos.Remove(info.Collider);
        }

        public ColliderInfo GetInfo(Collider collider)
        {
            return collider != null && infos.TryGetValue(collider, out var info) ? info : null;
        }
    }
}
