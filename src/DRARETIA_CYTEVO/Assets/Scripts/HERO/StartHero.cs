using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace CyreLor.HERO
{
    /// <summary>
    /// Старт Flappy Hero: создаёт объекты первой сцены — сервисы, конфиги, профиль, UIMain.
    /// Данные и виды игры — в Resources/hero, общие — в Resources.
    /// </summary>
    public static class StartHero
    {
        public static void Create()
        {
            var resources = Path.Combine(AppContext.BaseDirectory, "Resources");
            UnityEngine.Resources.Roots = new List<string> { Path.Combine(resources, "hero"), resources };

            var services = new GameObject("Services");
            services.AddComponent<Files>();
            Load("Scene/Localization"); // LocalizationSystem with the game's language
            services.AddComponent<ResourcesLoader>();
            services.AddComponent<AnalyticsBase>();
            services.AddComponent<AdsManager>();
            services.AddComponent<InAppListener>();
            services.AddComponent<TweenAnimation>();

            Load("Scene/References");
            Load("UI/UIMain");
            new GameObject("Profile").AddComponent<ProfileHero>();
            UnityStandIn.Player.ScreenExtras = Tower;
        }

        // Gold and the tower for the player's `screen`: its grade and the cost of the next one.
        private static IEnumerable<string> Tower()
        {
            var tower = ReferenceType.Towers.GetData<DataTowerHero>("towers.main");
            if (tower == null)
                yield break;
            yield return $"resources.gold: {ReferenceType.Resources.GetData<DataResource>("resources.gold").Value:0.##}";
            yield return tower.Max
                ? $"towers.main: grade {tower.Level}, max"
                : $"towers.main: grade {tower.Level}, cost {tower.CurrentGrade.Price.GetAmount(StaticType.ProfileCommon.Instance<IPayer>()):0.##}";
        }

        private static void Load(string path)
        {
            var prefab = UnityEngine.Resources.Load<GameObject>(path);
            if (prefab == null)
            {
                Debug.LogErrorFormat("Scene object '{0}' was not found!", path);
                return;
            }
            UnityEngine.Object.Instantiate(prefab).name = prefab.name;
        }
    }
}
