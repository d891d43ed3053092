using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace CyreLor.CRAFT
{
    /// <summary>
    /// Старт craft: создаёт объекты первой сцены — сервисы, конфиги, поле, камеру, UIMain, профиль.
    /// Данные и виды игры — в Resources/craft.
    /// </summary>
    public static class StartCraft
    {
        public static void Create()
        {
            var resources = Path.Combine(AppContext.BaseDirectory, "Resources");
            UnityEngine.Resources.Roots = new List<string> { Path.Combine(resources, "craft"), resources };

            var services = new GameObject("Services");
            services.AddComponent<Files>();
            services.AddComponent<ResourcesLoader>();
            services.AddComponent<InputController>(); // Message.Button: arrows, E (Use), Tab

            Load("Scene/References");
            Load("UI/UIMain");
            Load("Scene/Field"); // FieldController reads the cubes on ProfileLoaded: it starts before the profile
            Load("Scene/Camera");
            new GameObject("Profile").AddComponent<ProfileCraft>();
            UnityStandIn.Player.ScreenExtras = Field;
        }

        // The field for the player's `screen`: its stage (and its plane if Tab hid it), then each placed cube by its cell and kind.
        private static IEnumerable<string> Field()
        {
            var field = GameObject.Find("Field");
            if (field != null)
                yield return $"stage {field.transform.position.y:0}{(GameObject.Find("Plane") == null ? ", plane hidden" : "")}";
            foreach (var cube in GameObject.FindGameObjectsWithTag(Tags.Cube.Name()))
            {
                var cell = cube.transform.position;
                var faded = cube.GetComponentInChildren<Renderer>().material.color.a < 1f ? " (faded)" : "";
                yield return $"cube {cell.x:0},{cell.y:0},{cell.z:0}: {Path.GetFileName(cube.name)}{faded}";
            }
        }

        private static void Load(string path)
        {
            var prefab = UnityEngine.Resources.Load<GameObject>(path);
            UnityEngine.Object.Instantiate(prefab).name = prefab.name;
        }
    }
}
