namespace CyreLor.DRSHOT
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;

    /// <summary>
    /// Старт drshot: сервисы, конфиги, игрок с оружием (до профиля: он ждёт ProfileLoaded), профиль.
    /// Данные и префабы игры — в Resources/drshot.
    /// </summary>
    public static class StartDrShot
    {
        public static void Create()
        {
            var resources = Path.Combine(AppContext.BaseDirectory, "Resources");
            UnityEngine.Resources.Roots = new List<string> { Path.Combine(resources, "drshot"), resources };

            var services = new GameObject("Services");
            services.AddComponent<Files>();
            services.AddComponent<ResourcesLoader>();

            Load("Scene/References");
            Load("Scene/Player");
            var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>(); // the side view of the swing
            camera.transform.SetPositionAndRotation(new Vector3(-10f, 0f, 0f), Quaternion.Euler(0f, 90f, 0f));
            new GameObject("Profile").AddComponent<ProfileDrShot>();
            UnityStandIn.Player.ScreenExtras = Weapon;
        }

        // The weapon for the player's `screen`: its angle (0 ahead, -90 up), then each bullet in flight.
        private static IEnumerable<string> Weapon()
        {
            var weaponPoint = GameObject.Find("weaponPoint");
            if (weaponPoint != null)
            {
                var angle = weaponPoint.transform.localEulerAngles.x;
                yield return $"weapon angle {(angle > 180f ? angle - 360f : angle):0}";
            }
            foreach (var bullet in UnityEngine.Object.FindObjectsOfType<BulletDrShot>())
            {
                var position = bullet.transform.position;
                yield return $"bullet at {position.x:0.#},{position.y:0.#},{position.z:0.#}";
            }
        }

        private static void Load(string path)
        {
            var prefab = UnityEngine.Resources.Load<GameObject>(path);
            UnityEngine.Object.Instantiate(prefab).name = prefab.name;
        }
    }
}
