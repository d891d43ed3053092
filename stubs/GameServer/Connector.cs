// Stand-in for the network game server's connection (IConnector, StaticType.Connector), which is not in the project.
// Compiled with the games (src/Games.csproj), as it implements their interface. On login (the UI's Login page) it
// creates a room: Message.CreateRoom to its subscribers; the players it is then asked to spawn come from the prefab
// "Prefabs/Players/player" and join the room with their weapon. No network, nothing else.
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class Connector : StaticBehaviour, IConnector
    {
        [SerializeField] private string playerPrefab = "Prefabs/Players/player";
        [SerializeField] private int maxPlayersCount = 10;

        private readonly List<KeyValuePair<GameObject, string>> room = new List<KeyValuePair<GameObject, string>>();

        public override StaticType StaticType => StaticType.Connector;

        public int PlayersCount => room.Count;

        public int MaxPlayersCount => maxPlayersCount;

        /// <summary>The room's players, each with its weapon's id.</summary>
        public IEnumerable<KeyValuePair<GameObject, string>> Room => room;

        private void Start()
        {
            StaticType.UI.AddSubscriber(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            StaticType.UI.RemoveSubscriber(this);
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            if (message == Message.SetPage && parameters.Get<Page>(0) == Page.Login)
                Event(Message.CreateRoom);
        }

        public GameObject SpawnWithTeam(bool isBot, string weaponId)
        {
            var player = Instantiate(Resources.Load<GameObject>(playerPrefab));
            player.name = (isBot ? "bot_" : "player_") + room.Count;
            room.Add(new KeyValuePair<GameObject, string>(player, weaponId));
            return player;
        }

        // No battle starts from the room here.
        public void CheckOnStart()
        {
        }
    }
}
