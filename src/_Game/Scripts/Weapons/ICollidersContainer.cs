using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Сервис коллайдеров (StaticType.CollidersContainer): по коллайдеру находит юнит, которому он принадлежит.
    /// </summary>
    public interface ICollidersContainer
    {
        void AddCollidable(Collider[] colliders, ICollider collider);

        /// <summary>
        /// Takes only the colliders, because each one maps to a single owner.
        /// </summary>
        void RemoveCollidable(Collider[] colliders);

        ICollider GetCollider(Collider collider);
    }
}
