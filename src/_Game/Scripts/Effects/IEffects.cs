using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Сервис эффектов (StaticType.Effects): создаёт эффекты по id из пула и возвращает их в пул.
    /// </summary>
    public interface IEffects
    {
        /// <summary>Корень, под которым лежат эффекты.</summary>
        Transform Container { get; }

        Transform Play(int id, Vector3 position);

        Transform Play(int id, Vector3 position, Quaternion rotation);

        void PutIntoPool(int id, ParticleSystem effect);
    }
}
