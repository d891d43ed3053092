/*
 * Builds the Panzers first scene. It lists the panzers folder before the shared Resources folder
 * as resource roots, adds Files and Coroutines to one Services object, then instantiates the
 * References and UIMain prefabs and finally creates the Profile object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace CyreLor.PANZERS
{
    /// <summary>
    /// Старт Panzers: создаёт объекты первой сцены — сервисы, конфиги, UIMain, профиль.
    /// Данные и виды игры — в Resources/panzers.
    /// </summary>
    public static class StartPanzers
    {
        public static void Create()
        {
            var resources = Path.Combine(AppContext.BaseDirectory, "Resources");
            UnityEngine.Resources.Roots = new List<string> { Path.Combine(resources, "panzers"), resources };

            var services = new GameObject("Services");
            services.AddComponent<Files>();
            services.AddComponent<Coroutines>();

            Load("Scene/References");
            Load("UI/UIMain");
            new GameObject("Profile").AddComponent<ProfilePanzers>();
        }

        private static void Load(string path)
        {
            // Names each instance after the text past the first slash, so "Scene/References"
            // becomes "References".
            UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<GameObject>(path)).name = path.Substring(path.IndexOf('/') + 1);
        }
    }
}
