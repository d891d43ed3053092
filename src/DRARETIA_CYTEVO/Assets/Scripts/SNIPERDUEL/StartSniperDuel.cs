using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace CyreLor.SNIPERDUEL
{
    /// <summary>
    /// Старт Sniper Duel: создаёт объекты первой сцены — сервисы, подключение к серверу, диспетчер ботов, конфиги, UIMain, профиль.
    /// Данные, игрок и виды игры — в Resources/sniperduel.
    /// </summary>
    public static class StartSniperDuel
    {
        public static void Create()
        {
            var resources = Path.Combine(AppContext.BaseDirectory, "Resources");
            UnityEngine.Resources.Roots = new List<string> { Path.Combine(resources, "sniperduel"), resources };

            var services = new GameObject("Services");
            services.AddComponent<Files>();
            services.AddComponent<Coroutines>();
            services.AddComponent<ResourcesLoader>();
            services.AddComponent<ColliderInfoContainer>();
            services.AddComponent<Navigation>();
            services.AddComponent<Connector>();
            new GameObject("AIDispatcher").AddComponent<AIDispatcherSniperDuel>();

            Load("Scene/References");
            Load("UI/UIMain");
            new GameObject("Profile").AddComponent<ProfileSniperDuel>();
            UnityStandIn.Player.ScreenExtras = Room;
        }

        // The room for the player's `screen`: each player and its weapon.
        private static IEnumerable<string> Room()
        {
            foreach (var player in StaticType.Connector.Instance<Connector>().Room)
                yield return $"{player.Key.name}: {player.Value}";
        }

        private static void Load(string path)
        {
            UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<GameObject>(path)).name = path.Substring(path.IndexOf('/') + 1);
        }
    }
}
