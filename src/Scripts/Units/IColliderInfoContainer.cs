using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Реестр ColliderInfo по их коллайдерам (StaticType.CollidersContainer).
    /// </summary>
    public interface IColliderInfoContainer
    {
        void Register(ColliderInfo info);

        void UnRegister(ColliderInfo info);

        ColliderInfo GetInfo(Collider collider);
    }
}
