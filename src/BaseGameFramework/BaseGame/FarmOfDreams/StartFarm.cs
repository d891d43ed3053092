using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace CyreLor.FARM
{
    /// <summary>
    /// Старт Farm of Dreams: создаёт объекты первой сцены — сервисы, конфиги, профиль, UIMain.
    /// Данные и виды игры — в Resources/farm, общие — в Resources.
    /// </summary>
    public static class StartFarm
    {
        public static void Create()
        {
            var resources = Path.Combine(AppContext.BaseDirectory, "Resources");
            UnityEngine.Resources.Roots = new List<string> { Path.Combine(resources, "farm"), resources };

            var services = new GameObject("Services");
            services.AddComponent<Files>();
            services.AddComponent<Coroutines>();
            services.AddComponent<EventsQueue>();
            services.AddComponent<Localization.LocalizationSystem>();
            services.AddComponent<ResourcesLoader>();
            services.AddComponent<AnalyticsBase>();
            services.AddComponent<AdsManager>();
            services.AddComponent<InAppListener>();
            services.AddComponent<TweenAnimation>();
            services.AddComponent<TweenAnimationDOTween>();
            services.AddComponent<VibrationSystem>();
            services.AddComponent<RankSystem>();
            services.AddComponent<DailyBonusController>();

            Load("Scene/Sounds");
            Load("Scene/References");
            Load("Scene/SummaryInfo");
            Load("UI/UIMain");
            new GameObject("Profile").AddComponent<ProfileFarm>();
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
