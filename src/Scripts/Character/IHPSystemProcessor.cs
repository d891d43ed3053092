using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Обработчик попаданий по системе здоровья: считает урон и возрождение.
    /// </summary>
    public interface IHPSystemProcessor
    {
        void Init(IHitPointsSystem system);

        /// <summary>Попадание по коллайдеру collider с параметрами удара parameters от бойца команды team.</summary>
        void Process(int performerId, Collider collider, Settings parameters, int team);

        void Respawn();
    }
}
