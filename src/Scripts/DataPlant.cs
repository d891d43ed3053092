/*
 * Tracks a player's progress on one plant as a bit mask of collected parts plus a level. When
 * every part of the current level is set, CheckLevel raises the level by one, clears the mask,
 * recomputes the profit bonus and fires OnLevelUp. Rewards, forced unlocks and loading all pass
 * through CheckLevel. Part counts and bonuses per level come from the ReferencePlants collection,
 * which is fetched lazily on first use.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace CyreLor
{
    public class DataPlant : Data
    {
        /// <summary>
        /// -1 means locked; Unlocked, Completed and the profit bonus all test level &gt;= 0.
        /// </summary>
        [SerializeField] private int level = -1;
        [SerializeField] private long unlockState = 0;
        private ReferencePlants cRef;
        private double profitsLevelBonus = 1;

        public System.Action OnPartUnlocked { get; set; }
        public System.Action OnLevelUp { get; set; }

        public PlantType PlantType { get { return this.Reference.PlantType; } }

        public ReferencePlant Reference => (ReferencePlant)base.Reference;
        private ReferencePlants CRef
        {
            get
            {
                if (cRef == null) { cRef = ExtensionsBase.GetRefs<ReferencePlants>(ReferenceType.Plants); }
                return cRef;
            }
        }

        public int Level { get { return level; } }

        public long UnlockState { get { return unlockState; } }
        public bool Unlocked { get { return Level >= 0; } }
        public bool Completed { get { return Level >= 0 && unlockState == 0; } }
        /// <summary>
        /// A locked plant has four parts. Otherwise the current level indexes
        /// plantLevelsPartsCount, so that list needs one entry for each level a plant can reach.
        /// </summary>
        public int PartsCount { get { return Level == -1 ? 4 : CRef.plantLevelsPartsCount[Level]; } }

        public double ProfitsLevelBonus { get { return profitsLevelBonus; } }

        public DataPlant(string id, IReference reference) : base(id, reference)
        {
            unlockState = this.Reference.UnlockState;
            // A reference mask that is already full levels the plant up once here.
            CheckLevel();
        }

        public DataPlant(Dictionary<string, object> data) : base(data)
        {
        }

        public void UpgradeNTimes(long n)
        {
            var trCount = 0;
            var duplicate = false;
            while (trCount++ < n)
            {
                // With fromAll false, only parts whose bit is still clear are candidates, so each
                // pass picks a part not yet set.
                UpgradeAt(GetRandomUpgradable(false, out duplicate));
            }
        }

        public int GetRandomUpgradable(bool fromAll, out bool duplicate)
        {
            var list = new List<int>();

            for (int i = 0; i < PartsCount; i++)
            {
                // fromAll offers every part; otherwise only bits that are still clear in the mask
                // are offered.
                var shouldBeAdded = fromAll || (UnlockState & (1 << i)) == 0;
                if (shouldBeAdded)
                {
                    list.Add(i);
                }
            }

            var randomPart = list.GetAtRandom();
            duplicate = (UnlockState & (1 << randomPart)) != 0;

            return randomPart;
        }

        public void UpgradeAt(int part)
        {
            if ((UnlockState & (1 << part)) != 0) return;

            // Example: with four parts and mask 7, setting part 3 gives 15. CheckLevel turns that
            // into a level-up and a zero mask before OnPartUnlocked fires.
            unlockState += (long)Math.Pow(2, part);
            CheckLevel();


            if (OnPartUnlocked != null) OnPartUnlocked();

            Send();
        }

        private void CheckLevel()
        {
            // A full mask is 2^PartsCount - 1, for example 15 for four parts. Only one level is
            // gained per call.
            if (unlockState == Math.Pow(2, PartsCount) - 1)
            {
                level++;
                Debug.LogFormat("levelup {0}", Reference.Name);
                unlockState = 0;
                UpdateProfitsLevelBonus();

                Send();

                if (OnLevelUp != null) OnLevelUp();
            }
        }

        public void ForceUnlock()
        {
            Debug.LogFormat("Force");
            // 15 sets all four bits, which is a full mask when PartsCount is 4.
            unlockState = 15;
            CheckLevel();
        }

        private void UpdateProfitsLevelBonus()
        {
            // A locked plant gets 0; level n gets 1 plus the nth entry of
            // PlantLevelsProfitBonuses.
            profitsLevelBonus = level >= 0 ? (CRef.PlantLevelsProfitBonuses[level] + 1) : 0;
        }

        override public bool Reward(IPrice price, IPayer payer, long count = 1)
        {
            UpgradeNTimes((long)price.GetAmount(payer, count));
            return true;
        }

        override public void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            level = (int)data.Extract<long>("level");
            unlockState = data.Extract<long>("availability");
            CheckLevel();
            // This runs even when CheckLevel did not level up, so the bonus matches the loaded
            // level.
            UpdateProfitsLevelBonus();
        }

        public override Dictionary<string, object> Serialize()
        {
            var data = base.Serialize();
            // The mask is stored under the key availability.
            data["availability"] = unlockState;
            data["level"] = level;
            return data;
        }
    }
}
