/*
 * Builds the first scene of the crowd game. It points Resources at the game folder and then the
 * shared one, adds service components to one object, and instantiates scene and UI prefabs. It
 * then adds the profile and installs Round as the source of the extra screen lines. Round reads
 * live scene objects and config data again each time it is enumerated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
            // Set before any Load call below, so every prefab in this method is looked up in these
            // folders.
            UnityEngine.Resources.Roots = new List<string> { Path.Combine(resources, "crowd"), resources };

            var services = new GameObject("Services");
            services.AddComponent<Files>();
            services.AddComponent<Coroutines>();
            services.AddComponent<EventsQueue>();
            // Localization comes from a prefab rather than AddComponent, and it is created before
            // the remaining services are added.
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
            services.AddComponent<ColliderInfoContainer>();
            services.AddComponent<Navigation>();
            services.AddComponent<InputController>();

            Load("Scene/Sounds");
            Load("Scene/References");
            Load("Scene/DailyBonus");
            Load("Scene/Map");
            Load("UI/UIMain");
            Load("Scene/GameManager");
            Load("Scene/AIDispatcher");
            Load("Scene/Camera");
            // The profile object is created after References and UIMain, so when ProfileBase.Start
            // checks for the UI instance, UIMain has already been instantiated.
            new GameObject("Profile").AddComponent<ProfileCrowd>();
            // A method group is assigned, so nothing runs here; Round's body executes only when
            // its result is enumerated.
            UnityStandIn.Player.ScreenExtras = Round;
        }

        // For the player's `screen`: in a round, the player's crowd, its place, the top 3 and the nearest bonus;
        // in the lobby, the crowd of the current skin and the nickname; then gold and experience.
        private static IEnumerable<string> Round()
        {
            // Until the unit configs are available, the iterator yields nothing at all, not even
            // the resource lines.
            if (ReferenceType.Units.GetDatas<DataUnitsCrowd>() == null)
                yield break;
            var players = UnityEngine.Object.FindObjectsOfType<PlayerCrowd>();
            // Uses the first PlayerCrowd whose IsMine is true; if there is none, the lobby branch
            // below runs.
            var me = players.FirstOrDefault(p => p.IsMine);
            if (me != null)
            {
                // For example, a living player with 12 units in second place with a shield gives
                // "crowd: 12, place 2, shield".
                yield return $"crowd: {me.Count}, place {me.Position}" + (me.IsDead ? ", dead" : "") + (me.Shield ? ", shield" : "");
                // Dead players are skipped; OrderByDescending is stable, so equal counts keep the
                // order FindObjectsOfType returned.
                yield return "top 3: " + string.Join(", ", players.Where(p => !p.IsDead).OrderByDescending(p => p.Count).Take(3).Select(p => $"{p.Nick} {p.Count}"));
                var bonus = StaticType.GameManager.Instance<IGameManager>().GetNearBonus(me.transform.position);
                // Zero when there is no bonus, but it is only printed inside the null check below.
                var to = bonus == null ? Vector3.zero : bonus.transform.position - me.transform.position;
                if (bonus != null)
                    yield return $"nearest bonus: {bonus.name.Replace("(Clone)", "")} at {to.magnitude:0} m (x {to.x:+0;-0;0}, z {to.z:+0;-0;0})";
            }
            else
            {
                // The lobby crowd is counted as ColliderInfo objects whose names start with
                // "units."; only the first one's name is shown, next to the total count.
                var crowd = UnityEngine.Object.FindObjectsOfType<ColliderInfo>().Where(c => c.name.StartsWith("units.")).ToArray();
                if (crowd.Length > 0)
                    yield return $"lobby crowd: {crowd[0].name} x{crowd.Length}, nick {ReferenceType.Strings.GetData<DataString>("strings.login").Value}";
            }
            // Runs after either branch, so both resource lines follow the crowd lines; "0.##"
            // prints 12.5 as "12.5" and 3 as "3".
            foreach (var id in new[] { "resources.gold", "resources.experience" })
                yield return $"{id}: {ReferenceType.Resources.GetData<DataResource>(id).Value:0.##}";
        }

        private static void Load(string path)
        {
            var prefab = UnityEngine.Resources.Load<GameObject>(path);
            // A missing prefab is logged and skipped, so startup continues with the remaining
            // objects.
            if (prefab == null)
            {
                Debug.LogErrorFormat("Scene object '{0}' was not found!", path);
                return;
            }
            // Renaming to the prefab name drops the "(Clone)" suffix that Instantiate adds.
            UnityEngine.Object.Instantiate(prefab).name = prefab.name;
        }
    }
}
