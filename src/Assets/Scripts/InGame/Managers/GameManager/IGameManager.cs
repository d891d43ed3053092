/*
 * Interface through which other code reaches the battle manager via
 * StaticType.GameManager.Instance; StartCrowd uses GetNearBonus to report the nearest bonus.
 */
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Менеджер боя (StaticType.GameManager): игроки, бонусы, цвета и материалы команд.
    /// </summary>
    public interface IGameManager
    {
        /// <summary>
        /// Read-only here, while GameManager also exposes a public setter.
        /// </summary>
        Transform CurrentTransform { get; }

        void AddPlayer(GameObject player);

        void RemovePlayer(GameObject player);

        int GetPosition(IPlayer player);

        void RemoveBonus(GameObject bonus);

        /// <summary>
        /// May return null; StartCrowd checks for null before reading the position.
        /// </summary>
        GameObject GetNearBonus(Vector3 position);

        int GetEffect(int team);

        Color GetColor(int team);

        Material GetMaterial(int team);

        IUnitController PrepareToBattle(GameObject go, string dataUnitId, bool isMe, int team);
    }
}
