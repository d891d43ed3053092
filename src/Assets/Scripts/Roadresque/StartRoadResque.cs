using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyreLor.Localization;
using UnityEngine;

namespace CyreLor.ROADRESQUE
{
    /// <summary>
    /// Старт Road Rescue: создаёт объекты первой сцены — сервисы, конфиги, контроллер игры с камерой, UIMain, профиль.
    /// Данные, уровень и виды игры — в Resources/roadrescue.
    /// </summary>
    public static class StartRoadResque
    {
        public static void Create()
        {
            var resources = Path.Combine(AppContext.BaseDirectory, "Resources");
            // The roadrescue folder is listed before the shared Resources folder.
            UnityEngine.Resources.Roots = new List<string> { Path.Combine(resources, "roadrescue"), resources };

            var services = new GameObject("Services");
            services.AddComponent<Files>();
            services.AddComponent<LocalizationSystem>();
            services.AddComponent<ResourcesLoader>();
            services.AddComponent<TweenAnimation>();
            services.AddComponent<DevelopmentInfo>();

            // Order matters: GameController must come after UIMain, as noted below.
            Load("Scene/References");
            Load("UI/UIMain");
            Load("Scene/GameController"); // subscribes to the UI in Start, before the profile loads
            new GameObject("Profile").AddComponent<ProfileRoadResque>();
            UnityStandIn.Player.ScreenExtras = Level;
        }

        // The built level for the player's `screen`: its blocks, the passenger's place, the units and where they stand.
        private static IEnumerable<string> Level()
        {
            // With no LevelResque in the scene, the listing is empty.
            var level = UnityEngine.Object.FindObjectOfType<LevelResque>();
            if (level == null)
                yield break;
            // Direct block children are counted by name without (Clone), so three block_a(Clone)
            // give block_a x3.
            var blocks = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == level.transform && t.name.StartsWith("block"))
                .GroupBy(t => t.name.Replace("(Clone)", "")).Select(g => $"{g.Key} x{g.Count()}");
            yield return $"level {level.name.Replace("(Clone)", "")}: {string.Join(", ", blocks)}";
            if (level.Passenger != null)
                yield return $"passenger at {UnityStandIn.Player.Path(level.Passenger.transform.parent.gameObject)}";
            foreach (var unit in UnityEngine.Object.FindObjectsOfType<UnitResque>())
                yield return $"{unit.name} at {unit.transform.position}";
        }

        private static void Load(string path)
        {
            // The object is named after the first slash, so Scene/References becomes References;
            // with no slash the whole path stays.
            UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<GameObject>(path)).name = path.Substring(path.IndexOf('/') + 1);
        }
    }
}
