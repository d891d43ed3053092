/*
 * Keeps two farm-wide multipliers for plant income, one for profit and one for interval, and
 * recomputes them from the summary bonuses whenever their inputs change. Init hooks the profit
 * update to the time-bonus collection, the permanent-bonus collection and the seeds resource. It
 * hooks the interval update to the permanent-bonus collection. It also subscribes the collection
 * to the common profile, so both values are recomputed once a profile has loaded. Each update
 * fires its matching Action only when the new value differs from the stored one, so listeners
 * re-read the modifier on that signal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using CyreLor;
using CyreLor.FARM;

namespace CyreLor
{
    using static ExtensionsBase;

    public class DataPlants : DataCollection, ISubscriber
    {
        /// <summary>
        /// Both modifiers start at 1, a neutral multiplier, until the first recompute replaces
        /// them.
        /// </summary>
        private double incomeProfitGlobalMod = 1;
        private double incomeIntervalGlobalMod = 1;

        /// <summary>
        /// The seeds resource: its Value scales the weight bonus in the profit formula, and any
        /// change to it triggers a profit recompute.
        /// </summary>
        private DataResource data;

        public new ReferencePlants Reference => (ReferencePlants)base.Reference;

        protected override ReferenceType ReferenceType => ReferenceType.Plants;

        public double IncomeProfitGlobalMod => incomeProfitGlobalMod;
        public double IncomeIntervalGlobalMod => incomeIntervalGlobalMod;

        public System.Action OnProfitGlobalModChanged { get; set; }
        public System.Action OnIntervalGlobalModChanged { get; set; }

        protected override Data Create(Dictionary<string, object> dictionary) => new DataPlant(dictionary);

        /// <summary>
        /// New plants take the current item count as id, so ids follow list position: "0", "1" and
        /// so on.
        /// </summary>
        protected override Data Create(IReference reference) => new DataPlant(Items.Count.ToString(), reference);

        protected override void Init()
        {
            base.Init();

            DataTimeBonuses times = GetDatas<DataTimeBonuses>(ReferenceType.TimeBonuses);
            times.OnChangedCollection += UpdateProfitGlobalMod;


            DataBonusesFarm uniqBonuses = GetDatas<DataBonusesFarm>(ReferenceType.PermatentBonuses);
            uniqBonuses.OnChangedCollection += UpdateIntervalGlobalMod;


            DataBonusesFarm universalBonuses = GetDatas<DataBonusesFarm>(ReferenceType.PermatentBonuses);
            universalBonuses.OnChangedCollection += UpdateProfitGlobalMod;


            data = GetData<DataResource>(ReferenceType.Resources, "resources.seeds");
            data.OnChangedItem += UpdateProfitGlobalMod;

            AddSubscriber(StaticType.ProfileCommon, this);

        }

        private void UpdateProfitGlobalMod()
        {
            ISummaryInfo summaryInfo = Instance<ISummaryInfo>(StaticType.SummaryInfo);

            double weightBonus = summaryInfo.GetSummary(SettingName.Weight).Bonus;
            double earningBonus = summaryInfo.GetSummary(SettingName.Earning).Bonus;

            // Example: weight bonus 2, 50 seeds and earning bonus 1.5 give (1 + 2 * 50 / 100) *
            // 1.5 = 2 * 1.5 = 3.
            double bonusMod = (1 + weightBonus * data.Value / 100) * earningBonus;

            Debug.LogFormat(ExtensionMethods.FormatString("WeightBonus {0}*{1}={2}(+1); EarningBonus: {3}; total {4}", "color:green"), weightBonus,
                data.Value.ToFormatNumberFarm(), (weightBonus * data.Value / 100).ToFormatNumberFarm(), earningBonus,
                bonusMod.ToFormatNumberFarm());

            if (bonusMod != incomeProfitGlobalMod)
            {
                incomeProfitGlobalMod = bonusMod;
                OnProfitGlobalModChanged?.Invoke();
            }
        }

        private void UpdateIntervalGlobalMod()
        {
            ISummaryInfo summaryInfo = Instance<ISummaryInfo>(StaticType.SummaryInfo);

            double accelerating = summaryInfo.GetSummary(SettingName.Accelerate).Bonus;

            if (accelerating != incomeIntervalGlobalMod)
            {
                incomeIntervalGlobalMod = accelerating;
                OnIntervalGlobalModChanged?.Invoke();
            }
        }
        public void Reaction(Message message, params object[] parameters)
        {
            if (message == Message.ProfileLoaded)
            {
                ProfileLoaded();
            }
        }
        private void ProfileLoaded()
        {
            UpdateProfitGlobalMod();
            UpdateIntervalGlobalMod();
        }
    }
}
