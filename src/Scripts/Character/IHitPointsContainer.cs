using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Реестр систем здоровья (StaticType.HitPointsContainer): передаёт урон и возрождение бойца по его ViewID.
    /// </summary>
    public interface IHitPointsContainer
    {
        void Register(IHitPointsSystem system);

        void UnRegister(IHitPointsSystem system);

        void Damage(int viewId, float damage, int performerId, int colliderType);

        void Respawn(int viewId, Vector3 position, Quaternion rotation);
    }
}
