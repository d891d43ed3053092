/*
 * Interface only: bot nicknames, spawning bots at a position, setting up a bot for a team, and
 * changing a bot's owner team.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Диспетчер ботов (StaticType.AIDispatcher).
    /// </summary>
    public interface IAIDispacther : IStatic
    {
        List<string> Nicks { get; }

        /// <summary>
        /// When count is omitted, -1 is passed.
        /// </summary>
        void SpawnBots(Vector3 position, int count = -1);

        void SetBot(ColliderInfo bot, int team, Data data);

        void SetOwner(int oldTeam, int newTeam, BOTS.AI bot);
    }
}
