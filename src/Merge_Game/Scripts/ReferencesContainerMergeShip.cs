/*
 * Holds the Merge Ship config references assigned in the inspector and hands them out by
 * ReferenceType through GetRefs, falling back to the base container for any other type.
 */
using UnityEngine;

namespace CyreLor
{
	/// <summary>
	/// Конфиги Merge Ship: слоты, юниты, бонусы, покупки, рулетка, задания, обучение, рейтинг, фичи, обмен, ранги.
	/// </summary>
	public class ReferencesContainerMergeShip : ReferencesContainerBase
	{
		[SerializeField] private ReferenceSlots slots;
		[SerializeField] private ReferenceUnits units;
		[SerializeField] private ReferencePermanentBonuses permanentBonuses;
		[SerializeField] private ReferencePurchases purchases;
		[SerializeField] private ReferenceTimeWarps timeWarps;
		[SerializeField] private ReferenceTimeBonuses timeBonuses;
		[SerializeField] private ReferenceRandomBonuses randomBonuses;
		[SerializeField] private ReferenceLootBoxes lootBoxes;
		[SerializeField] private ReferenceQuests quests;
		[SerializeField] private ReferenceTutorials tutorials;
		[SerializeField] private ReferenceTops tops;
		[SerializeField] private ReferenceFeatures features;
		[SerializeField] private ReferenceActions actions;
		/// <summary>
		/// Ranks is the only reference here without a matching collection in ProfileMergeShip.
		/// </summary>
		[SerializeField] private ReferenceRanks ranks;

		/// <summary>
		/// Uses the same ReferenceType keys as ProfileMergeShip.GetDatas, so a config and its
		/// player data are found under one key.
		/// </summary>
		public override T GetRefs<T>(ReferenceType type)
		{
			switch (type)
			{
				// The as cast returns null both for an unassigned field and for a T that does not
				// match the field's type, so callers must handle null.
				case ReferenceType.Slots: return slots as T;
				case ReferenceType.Units: return units as T;
				case ReferenceType.PermatentBonuses: return permanentBonuses as T;
				case ReferenceType.Purchases: return purchases as T;
				case ReferenceType.TimeWarps: return timeWarps as T;
				case ReferenceType.TimeBonuses: return timeBonuses as T;
				case ReferenceType.RandomBonuses: return randomBonuses as T;
				case ReferenceType.LootBox: return lootBoxes as T;
				case ReferenceType.Quests: return quests as T;
				case ReferenceType.Tutorials: return tutorials as T;
				case ReferenceType.Tops: return tops as T;
				case ReferenceType.Features: return features as T;
				case ReferenceType.Actions: return actions as T;
				case ReferenceType.Ranks: return ranks as T;
			}
			// Any type not listed above is resolved by the base container.
			return base.GetRefs<T>(type);
		}
	}
}
