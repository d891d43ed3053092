using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace CyreLor.CROWD
{
    /// <summary>
    /// Старт City Gangs: создаёт объекты первой сцены — сервисы, карту, конфиги, менеджер боя, ботов, камеру, UIMain, профиль.
    /// Данные и виды игры — в Resources/crowd, общие — в Resources.
    /// </summary>
    public static class StartCrowd
    {
        public static void Create()
        {
            var resources = Path.Combine(AppContext.BaseDirectory, "Resources");
            UnityEngine.Resources.Roots = new List<string> { Path.Combine(resources, "crowd"), resources };

            var services = new GameObject("Services");
            services.AddComponent<Files>();
            services.AddComponent<Coroutines>();
            services.AddComponent<EventsQueue>();
            Load("Scene/Localization");
            services.AddComponent<ResourcesLoader>();
            services.AddComponent<AnalyticsBase>();
            services.AddComponent<AdsManager>();
            services.AddComponent<InAppListener>();
            services.AddComponent<TweenAnimation>();
            services.AddComponent<TweenAnimationDOTween>();
            services.AddComponent<VibrationSystem>();
            services.AddComponent<RankSystem>();
            services.AddComponent<DevelopmentInfo>();
            services.AddComponent<Effects>();

            Load("Scene/Sounds");
            Load("Scene/References");
            Load("Scene/DailyBonus");
            Load("Scene/Map");
            Load("UI/UIMain");
            Load("Scene/GameManager");
            Load("Scene/AIDispatcher");
            Load("Scene/Camera");
            new GameObject("Profile").AddComponent<ProfileCrowd>();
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
