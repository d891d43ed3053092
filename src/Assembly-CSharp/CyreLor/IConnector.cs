using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Подключение к комнате сетевого боя: игроки в комнате и появление игроков (ботов) с командой.
    /// </summary>
    public interface IConnector
    {
        /// <summary>
        /// Players currently in the room, out of the MaxPlayersCount the room holds.
        /// </summary>
        int PlayersCount { get; }

        int MaxPlayersCount { get; }

        GameObject SpawnWithTeam(bool isBot, string weaponId);

        /// <summary>Проверить, набралась ли комната для старта боя.</summary>
        void CheckOnStart();
    }
}
