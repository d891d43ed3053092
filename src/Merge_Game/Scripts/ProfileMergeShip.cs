/*
 * Merge Ship player profile holding fourteen data collections. GetCollections adds them to the
 * base profile's list. Deserealize loads each one from its own key of the saved dictionary and
 * then calls Loaded. Serialize writes them back under the same keys, and GetDatas maps each
 * ReferenceType to its collection before falling back to the base. The merge field takes part only
 * in Deserealize: GetCollections does not return it, Serialize does not write it, and GetDatas
 * cannot reach it.
 */
using System.Collections.Generic;

namespace CyreLor
{
	/// <summary>
	/// Профиль Merge Ship. Юниты загружаются раньше слотов и заданий: задания и слоты читают их при загрузке.
	/// </summary>
	public class ProfileMergeShip : ProfileBase
	{
		private DataUnitsMerge units = new DataUnitsMerge();
		private DataSlots slots = new DataSlots();
		private DataPermanentBonuses permanentBonuses = new DataPermanentBonuses();
		private DataPurchases purchases = new DataPurchases();
		private DataTimeWarps timeWarps = new DataTimeWarps();
		private DataTimeBonuses timeBonuses = new DataTimeBonuses();
		private DataRandomBonuses randomBonuses = new DataRandomBonuses();
		private DataLootBoxes lootBoxes = new DataLootBoxes();
		private DataTops tops = new DataTops();
		private DataQuests quests = new DataQuests();
		private DataTutorials tutorials = new DataTutorials();
		private DataFeatures features = new DataFeatures();
		private DataActions actions = new DataActions();
		private DataMergeShip merge = new DataMergeShip();

		protected override List<DataCollection> GetCollections()
		{
			// Starts from the base profile's collections, then appends this game's collections in
			// a fixed order.
			List<DataCollection> result = base.GetCollections();
			result.Add(units);
			result.Add(slots);
			result.Add(permanentBonuses);
			result.Add(purchases);
			result.Add(timeWarps);
			result.Add(timeBonuses);
			result.Add(randomBonuses);
			result.Add(lootBoxes);
			result.Add(tops);
			result.Add(quests);
			result.Add(tutorials);
			result.Add(features);
			result.Add(actions);
			return result;
		}

		public override void Deserealize(Dictionary<string, object> data)
		{
			base.Deserealize(data);
			// Each key here must match the one used in Serialize, or that collection's saved data
			// is not found on the next load.
			units.Load("units", data);
			slots.Load("slots", data);
			permanentBonuses.Load("permanentBonuses", data);
			purchases.Load("purchases", data);
			timeWarps.Load("timeWarps", data);
			timeBonuses.Load("timeBonuses", data);
			randomBonuses.Load("randomBonuses", data);
			lootBoxes.Load("lootBoxes", data);
			tops.Load("tops", data);
			quests.Load("quests", data);
			tutorials.Load("tutorials", data);
			features.Load("features", data);
			actions.Load("actions", data);
			merge.Load("merge", data);
			// Called last, once every collection, including merge, has read its key.
			Loaded();
		}

		public override Dictionary<string, object> Serialize()
		{
			// Adds this game's entries to the base profile's dictionary; a key also written by the
			// base would be overwritten here.
			var data = base.Serialize();
			data["units"] = units.Serialize();
			data["slots"] = slots.Serialize();
			data["permanentBonuses"] = permanentBonuses.Serialize();
			data["purchases"] = purchases.Serialize();
			data["timeWarps"] = timeWarps.Serialize();
			data["timeBonuses"] = timeBonuses.Serialize();
			data["randomBonuses"] = randomBonuses.Serialize();
			data["lootBoxes"] = lootBoxes.Serialize();
			data["tops"] = tops.Serialize();
			data["quests"] = quests.Serialize();
			data["tutorials"] = tutorials.Serialize();
			data["features"] = features.Serialize();
			data["actions"] = actions.Serialize();
			return data;
		}

		public override T GetDatas<T>(ReferenceType type)
		{
			switch (type)
			{
				// The as cast yields null when T does not match the collection's class.
				case ReferenceType.Units: return units as T;
				case ReferenceType.Slots: return slots as T;
				case ReferenceType.PermatentBonuses: return permanentBonuses as T;
				case ReferenceType.Purchases: return purchases as T;
				case ReferenceType.TimeWarps: return timeWarps as T;
				case ReferenceType.TimeBonuses: return timeBonuses as T;
				case ReferenceType.RandomBonuses: return randomBonuses as T;
				case ReferenceType.LootBox: return lootBoxes as T;
				case ReferenceType.Tops: return tops as T;
				case ReferenceType.Quests: return quests as T;
				case ReferenceType.Tutorials: return tutorials as T;
				case ReferenceType.Features: return features as T;
				case ReferenceType.Actions: return actions as T;
			}
			// Any other type is resolved by the base profile.
			return base.GetDatas<T>(type);
		}
	}
}
