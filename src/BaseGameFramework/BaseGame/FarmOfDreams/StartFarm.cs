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
            Load("Scene/Localization"); // LocalizationSystem with the languages the scene set
            services.AddComponent<ResourcesLoader>();
            services.AddComponent<AnalyticsBase>();
            services.AddComponent<AdsManager>();
            services.AddComponent<InAppListener>();
            services.AddComponent<TweenAnimation>();
            services.AddComponent<TweenAnimationDOTween>();
            services.AddComponent<VibrationSystem>();
            services.AddComponent<RankSystem>();

            Load("Scene/Sounds");
            Load("Scene/Music"); // MusicControllerSetPage: the music of the pages, on while bools.settings.music is
            Load("Scene/References");
            Load("Scene/SummaryInfo");
            Load("Scene/DailyBonus"); // DailyBonusController as the farm set it: the player claims in WindowDaily
            Load("UI/UIMain");
            new GameObject("Profile").AddComponent<ProfileFarm>();
            UnityStandIn.Player.ScreenExtras = Garden;
        }

        // The garden for the player's `screen`: each slot with its plant, count and income, then gold, gems and seeds.
        private static IEnumerable<string> Garden()
        {
            var slots = ReferenceType.Slots.GetDatas<DataSlotsFarm>();
            if (slots == null)
                yield break;
            foreach (DataSlotFarm slot in slots.Items)
                yield return slot.IsFilled
                    ? $"{slot.ReferenceId}: {slot.PlantId} x{slot.SeedsCount}, income {slot.IncomeValue:0.##} ({slot.IncomeReady:0.##} ready)"
                    : $"{slot.ReferenceId}: empty, price {slot.CurrentPrice?.GetAmount(StaticType.ProfileCommon.Instance<IPayer>()):0.##}";
            foreach (var id in new[] { "resources.gold", "resources.gems", "resources.seeds" })
                yield return $"{id}: {ReferenceType.Resources.GetData<DataResource>(id)?.Value:0.##}";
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
