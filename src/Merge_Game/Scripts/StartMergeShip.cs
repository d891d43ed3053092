using System;
using System.Collections.Generic;
using System.IO;
using CyreLor.UI;
using UnityEngine;

namespace CyreLor
{
	/// <summary>
	/// Старт Merge Ship: создаёт объекты первой сцены — сервисы, конфиги, профиль, UIMain.
	/// Данные и виды игры — в Resources/mergeship, общие — в Resources.
	/// </summary>
	public static class StartMergeShip
	{
		public static void Create()
		{
			var resources = Path.Combine(AppContext.BaseDirectory, "Resources");
			UnityEngine.Resources.Roots = new List<string> { Path.Combine(resources, "mergeship"), resources };

			var services = new GameObject("Services");
			services.AddComponent<Files>();
			services.AddComponent<Coroutines>();
			services.AddComponent<EventsQueue>();
			Load("Scene/Localization"); // LocalizationSystem with the game's language
			services.AddComponent<ResourcesLoader>();
			services.AddComponent<AnalyticsBase>();
			services.AddComponent<AdsManager>();
			services.AddComponent<InAppListener>();
			services.AddComponent<TweenAnimation>();
			services.AddComponent<TweenAnimationDOTween>();
			services.AddComponent<RankSystem>();
			services.AddComponent<Effects>();
			services.AddComponent<DragAndDropController>();
			services.AddComponent<CaseGenerator>();
			services.AddComponent<DevelopmentInfo>();

			Load("Scene/Sounds");
			Load("Scene/References");
			Load("Scene/SummaryInfo");
			Load("UI/UIMain");
			new GameObject("Profile").AddComponent<ProfileMergeShip>();
			UnityStandIn.Player.ScreenExtras = Field;
		}

		// The field for the player's `screen`: each slot's unit (its level) or box, the track's units, gold and gold per second, gems.
		private static IEnumerable<string> Field()
		{
			var slots = ReferenceType.Slots.GetDatas<DataSlots>();
			// Nothing is reported until the slots collection is available.
			if (slots == null)
				yield break;
			// Each slot reads as empty, as a hidden box with the level of the unit inside, or as
			// its unit's level, and busy units are marked as on the track.
			foreach (DataSlot slot in slots.Items)
				yield return $"Slot[{slot.Id}]: " + (slot.DataUnit == null ? "empty"
					: slot.State == UnitState.Hidden ? $"box {slot.BoxType} (level {slot.DataUnit.Reference.Level})"
					: $"level {slot.DataUnit.Reference.Level}" + (slot.State == UnitState.Busy ? " on the track" : ""));
			// Counts busy slots that hold a unit against slots.Spawns, e.g. 3 busy units with 5
			// spawns prints "track: 3/5".
			yield return $"track: {slots.Items.FindAll(slot => ((DataSlot)slot).DataUnit != null && ((DataSlot)slot).State == UnitState.Busy).Count}/{slots.Spawns}";
			yield return $"gold: {ReferenceType.Resources.GetData<DataResource>("resources.gold").Value:0.##}, {slots.EarningInSecond:0.##}/s";
			yield return $"gems: {ReferenceType.Resources.GetData<DataResource>("resources.gems").Value:0.##}";
		}

		private static void Load(string path)
		{
			var prefab = UnityEngine.Resources.Load<GameObject>(path);
			// A missing prefab is logged and skipped, so the remaining scene objects are still
			// created.
			if (prefab == null)
			{
				Debug.LogErrorFormat("Scene object '{0}' was not found!", path);
				return;
			}
			UnityEngine.Object.Instantiate(prefab).name = prefab.name;
		}
	}
}
