/*
 * Holds the farm's reference tables, assigned as Unity serialized fields, and hands them out by
 * ReferenceType. Callers ask for a table with GetRefs<T>. Each farm type maps to its own field,
 * and any other type is passed on to the base container.
 */
using UnityEngine;

namespace CyreLor
{
    public class ReferencesContainerFarm : ReferencesContainerBase
    {
        [SerializeField] private ReferenceTimeBonuses timeBonuses;
        [SerializeField] private ReferenceRanks ranks;
        [SerializeField] public ReferencePlants plants;
        [SerializeField] private ReferenceSlotsFarm slots;
        [SerializeField] private ReferenceBonusesFarm bonuses;
        [SerializeField] private ReferenceRewardsUniversal rewards;
        [SerializeField] private ReferenceActions actions;
        [SerializeField] private ReferencePurchases purchases;
        [SerializeField] private ReferenceTimeWarps timeWarps;
        [SerializeField] private ReferenceLootBoxesFarm lootBoxes;
        [SerializeField] private ReferenceSilos silos;
        /// <summary>
        /// This table is served for ReferenceType.RewardsCounter.
        /// </summary>
        [SerializeField] private ReferenceRewardsCounter daily;

        [SerializeField] private ReferenceFarm farm;

        [SerializeField] private ReferenceTutorials tutorials;
        [SerializeField] private ReferenceQuestsFarm quests;

        /// <summary>
        /// The cast uses as, so asking for a table under the wrong T returns null rather than
        /// throwing. Note that PermatentBonuses maps to the bonuses table and LootBox to lootBoxes.
        /// </summary>
        public override T GetRefs<T>(ReferenceType type)
        {
            switch (type)
            {
                case ReferenceType.TimeBonuses: return timeBonuses as T;
                case ReferenceType.Ranks: return ranks as T;
                case ReferenceType.Plants: return plants as T;
                case ReferenceType.Slots: return slots as T;
                case ReferenceType.PermatentBonuses: return bonuses as T;
                case ReferenceType.Rewards: return rewards as T;
                case ReferenceType.Actions: return actions as T;
                case ReferenceType.Purchases: return purchases as T;
                case ReferenceType.TimeWarps: return timeWarps as T;
                case ReferenceType.LootBox: return lootBoxes as T;
                case ReferenceType.Silos: return silos as T;
                case ReferenceType.RewardsCounter: return daily as T;

                case ReferenceType.Farm: return farm as T;
                case ReferenceType.Tutorials: return tutorials as T;
                case ReferenceType.Quests: return quests as T;
            }
            // Types with no farm table here fall through to the base lookup.
            return base.GetRefs<T>(type);
        }

    }
}
