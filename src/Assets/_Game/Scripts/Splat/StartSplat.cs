using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyreLor.Localization;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Старт Roll &amp; Splat: создаёт объекты первой сцены — сервисы, конфиги, контроллер игры с камерой, UIMain, профиль.
    /// Данные, уровни и виды игры — в Resources/splat.
    /// </summary>
    public static class StartSplat
    {
        public static void Create()
        {
            var resources = Path.Combine(AppContext.BaseDirectory, "Resources");
            UnityEngine.Resources.Roots = new List<string> { Path.Combine(resources, "splat"), resources };

            var services = new GameObject("Services");
            services.AddComponent<Files>();
            services.AddComponent<Coroutines>();
            services.AddComponent<EventsQueue>();
            services.AddComponent<LocalizationSystem>();
            services.AddComponent<ResourcesLoader>();
            services.AddComponent<AnalyticsBase>();
            services.AddComponent<AdsManager>();
            services.AddComponent<InAppListener>();
            services.AddComponent<TweenAnimation>();
            services.AddComponent<TweenAnimationDOTween>();
            services.AddComponent<VibrationSystem>();
            services.AddComponent<Effects>();

            Load("Scene/References");
            Load("UI/UIMain");
            Load("Scene/GameController"); // subscribes to the UI in Start, before the profile loads
            new GameObject("Profile").AddComponent<ProfileSplat>();
            UnityStandIn.Player.ScreenExtras = Field;
        }

        // The level for the player's `screen`, as the camera shows it (a swipe up rolls up the rows):
        // O the ball, # a painted cell, . a cell still to paint; then the moves and the level's time.
        private static IEnumerable<string> Field()
        {
            var field = UnityEngine.Object.FindObjectOfType<FieldSplat>();
            var unit = UnityEngine.Object.FindObjectOfType<UnitSplat>();
            if (field == null || unit == null)
                yield break;
            var ball = field.GetNear(unit.transform.position);
            var cells = field.GetComponentsInChildren<CellSplat>().ToDictionary(c => ((int)Math.Round(-c.transform.position.x), (int)Math.Round(c.transform.position.z)));
            int left = cells.Keys.Min(k => k.Item1), right = cells.Keys.Max(k => k.Item1);
            int top = cells.Keys.Min(k => k.Item2), bottom = cells.Keys.Max(k => k.Item2);
            yield return $"field {field.name.Replace("(Clone)", "")}:";
            for (var row = top; row <= bottom; row++)
            {
                var line = "";
                for (var column = left; column <= right; column++)
                    line += !cells.TryGetValue((column, row), out var cell) ? ' ' : cell == ball ? 'O' : cell.Marked ? '#' : '.';
                yield return "  " + line.TrimEnd();
            }
            yield return $"moves: {ReferenceType.Longs.GetData<DataLong>("longs.moves.session").Value}";
            var level = ReferenceType.Scenes.GetDatas<DataLevels>().CurrentLevel;
            if (level.StartTime > level.EndTime)
                yield return $"time: {(ExtensionsBase.CurrentTime() - level.StartTime).ToTime()}";
        }

        private static void Load(string path)
        {
            UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<GameObject>(path)).name = path.Substring(path.IndexOf('/') + 1);
        }
    }
}
