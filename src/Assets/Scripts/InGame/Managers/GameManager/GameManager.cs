/*
 * Abstract MonoBehaviour base for the battle manager, registered as StaticType.GameManager; each
 * game's subclass supplies player tracking, bonuses and team visuals. Its abstract members match
 * IGameManager, plus SetActionSphere, which that interface does not declare.
 */
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Основа менеджера боя; игра переопределяет правила.
    /// </summary>
    public abstract class GameManager : StaticBehaviour
    {
        public override StaticType StaticType => StaticType.GameManager;

        /// <summary>Transform, за которым следит камера.</summary>
        public Transform CurrentTransform { get; set; }

        public abstract void AddPlayer(GameObject player);

        public abstract void RemovePlayer(GameObject player);

        /// <summary>
        /// Place of the player in the match; StartCrowd prints a similar place value from
        /// PlayerCrowd.Position.
        /// </summary>
        public abstract int GetPosition(IPlayer player);

        public abstract void RemoveBonus(GameObject bonus);

        /// <summary>
        /// StartCrowd treats a null result as meaning there is no bonus to show.
        /// </summary>
        public abstract GameObject GetNearBonus(Vector3 position);

        public abstract int GetEffect(int team);

        public abstract Color GetColor(int team);

        public abstract Material GetMaterial(int team);

        public abstract IUnitController PrepareToBattle(GameObject go, string dataUnitId, bool isMe, int team);

        /// <summary>
        /// Not part of IGameManager, so callers reaching the manager through that interface cannot
        /// call it.
        /// </summary>
        public abstract void SetActionSphere(GameObject go, string dataUnitId, int team, float radius);
    }
}
