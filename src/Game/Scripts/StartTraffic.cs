using System;
using System.Collections.Generic;
using System.IO;
using CyreLor.Localization;
using UnityEngine;

namespace CyreLor.TRAFFIC
{
	/// <summary>
	/// Старт трафика: создаёт объекты первой сцены — сервисы, конфиги, камеру, контроллер игры, UIMain, профиль.
	/// Данные и виды игры — в Resources/traffic.
	/// </summary>
	public static class StartTraffic
	{
		public static void Create()
		{
			var resources = Path.Combine(AppContext.BaseDirectory, "Resources");
			UnityEngine.Resources.Roots = new List<string> { Path.Combine(resources, "traffic"), resources };

			var services = new GameObject("Services");
			services.AddComponent<Files>();
			services.AddComponent<Coroutines>();
			services.AddComponent<LocalizationSystem>();
			services.AddComponent<ResourcesLoader>();
			services.AddComponent<AnalyticsBase>();
			services.AddComponent<AdsManager>();
			services.AddComponent<TweenAnimation>();
			services.AddComponent<VibrationSystem>();
			services.AddComponent<PoolManager>();
			services.AddComponent<Effects>();

			Load("Scene/Sounds");
			Load("Scene/References");
			Load("Scene/Camera"); // CameraSystemTraffic: awake before GameControllerTraffic.Start reads it
			Load("Scene/GameController");
			Load("UI/UIMain");
			new GameObject("Profile").AddComponent<ProfileTraffic>();
			UnityStandIn.Player.ScreenExtras = Drive;
		}

		// The drive for the player's `screen`: the car's progress along its way, its speed, near misses and score.
		private static IEnumerable<string> Drive()
		{
			var game = StaticType.GameManager.Instance<GameControllerTraffic>();
			var vehicle = game == null ? null : game.Vehicle;
			if (vehicle == null || StaticType.UI.Instance<IUI>().CurrentPage != Page.GameMode)
				yield break;
			yield return $"car: {vehicle.DistancePercent * 100:0}% of the way, speed {vehicle.GetComponent<Rigidbody>().velocity.magnitude:0.#}"
				+ (vehicle.IsCrashed ? ", crashed" : "");
			yield return $"near misses: {game.NearMisses}";
			yield return $"score: {ReferenceType.Resources.GetData<DataResource>("resources.score").Value}";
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
