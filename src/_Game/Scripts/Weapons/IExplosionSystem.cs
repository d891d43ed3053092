using UnityEngine;

namespace CyreLor.WEAPONS
{
    /// <summary>
    /// Сервис взрывов (StaticType.ExplosionSystem): взрыв снаряда команды team от performerId в точке position;
    /// collider — во что попал снаряд (null — взорвался сам).
    /// </summary>
    public interface IExplosionSystem
    {
        void Explosion(int performerId, int vfxId, int team, Vector3 position, Collider collider, Settings settings);
    }
}
