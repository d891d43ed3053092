/*
 * Records for mergeable unit types, plus their collection. Each DataUnitMerge counts how often it
 * was bought (BuyNumber, which feeds price dependence) and obtained (OwnNumber). It derives how
 * many copies sit on the board by scanning slots for its ReferenceId. Earning and speed are the
 * reference's current settings scaled by global bonus summaries. DataUnitsMerge indexes units by
 * level for next-unit lookup and picks the highest-level owned unit. After loading, it relays each
 * unit's OnMerge through its own OnMerge.
 */
using System.Collections.Generic;
using UnityEngine;
using CyreLor;

namespace CyreLor
{
    public class DataUnitMerge : Data
    {
        /// <summary>
        /// Raised by IncrementOwnNumber when the unit was obtained by a merge; the collection
        /// subscribes to it on load.
        /// </summary>
        public System.Action OnMerge { get; set; }

        public long BuyNumber { get; private set; }
        public long OwnNumber { get; private set; }
        /// <summary>
        /// Filled lazily by Amount from the shared slots collection, then reused, and excluded from
        /// serialization.
        /// </summary>
        [System.NonSerialized]
        private DataSlots dataSlots;
        public int Amount
        {
            get
            {
                if (dataSlots == null) { dataSlots = ExtensionsBase.GetDatas<DataSlots>(ReferenceType.Slots); }
                int result = 0;
                // Counts the slots currently holding this unit type. E.g. three slots with this
                // ReferenceId give 3.
                foreach (DataSlot slot in dataSlots.Items)
                {
                    if (!slot.UnitId.IsNullOrEmpty() && slot.UnitId == ReferenceId)
                    {
                        result++;
                    }
                }
                return result;
            }
        }
        private DataUnitMerge nextUnit;
        public DataUnitMerge NextUnit
        {
            get
            {
                // Cached after the first successful lookup. A missing level logs a warning and
                // leaves the cache null, so the lookup runs again on the next access.
                if (nextUnit == null)
                {
                    if (!ExtensionsBase.GetDatas<DataUnitsMerge>(ReferenceType.Units).ItemsByLevel.TryGetValue(Reference.Level + 1, out nextUnit))
                    {
                        Debug.LogWarning("Next level not found: " + Id + ": " + (Reference.Level + 1));
                    }
                }
                return nextUnit;
            }
        }

        public void IncrementOwnNumber(bool merged)
        {
            OwnNumber++;
            Send();
            // OwnNumber is counted and sent before OnMerge fires, so listeners see the updated
            // count.
            if (merged && OnMerge != null) { OnMerge(); }
        }


        private DataBonusSummary dataTimeBonusEarning;
        public double CurrentEarning
        {
            get
            {
                // The summary is fetched once and cached, but its Bonus is read on every access.
                // E.g. a base earning of 10 with Bonus 1.5 gives 15.
                if (dataTimeBonusEarning == null)
                {
                    dataTimeBonusEarning = ExtensionsBase.Instance<ISummaryInfo>(StaticType.SummaryInfo).GetSummary(SettingName.Earning);
                }
                return Reference.Settings[SettingName.Earning].current * dataTimeBonusEarning.Bonus;
            }
        }

        private DataBonusSummary dataTimeBonusSpeed;
        public float CurrentSpeed
        {
            get
            {
                if (dataTimeBonusSpeed == null)
                {
                    dataTimeBonusSpeed = ExtensionsBase.Instance<ISummaryInfo>(StaticType.SummaryInfo).GetSummary(SettingName.Speed);
                }
                return Reference.Settings[SettingName.Speed].current * dataTimeBonusSpeed.Bonus;
            }
        }

        /// <summary>
        /// Pays the ads or gems level-up price, then places the reference's LevelUpUnit into the
        /// slot as a Bought unit, hidden in a Bought box. A failed payment leaves the slot
        /// untouched.
        /// </summary>
        public bool LevelUp(IPayer payer, DataSlot slot, bool ads)
        {
            if (ads)
            {
                if (!Reference.AdsPriceLevelUp.Pay(payer)) { return false; }
            }
            else
            {
                if (!Reference.InGemsPriceLevelUp.Pay(payer)) { return false; }
            }
            slot.SetUnit(Reference.LevelUpUnit.Id, UnitAction.Bought);
            return true;
        }

        public override bool CheckPay(IPrice price, IPayer payer, long count = 1)
        {
            // Affordable when at least the price amount of copies of this unit are on the board.
            return (Amount >= price.GetAmount(payer, count));
        }

        public override bool Pay(IPrice price, IPayer payer, long count = 1)
        {
            // Clears slots holding this unit, in list order, until the price amount is used up.
            // Returns false when fewer copies were found.
            double amountLeft = price.GetAmount(payer);
            foreach (DataSlot slot in dataSlots.Items)
            {
                if (!slot.UnitId.IsNullOrEmpty() && slot.UnitId == ReferenceId)
                {
                    amountLeft--;
                    slot.SetUnit(null, UnitAction.Removed);
                    if (amountLeft <= 0)
                        return true;
                }
            }
            return false;
        }

        void OnLevelUpped()
        {

        }

        public bool Buy(IPayer payer, DataSlot slot, bool fastBuy)
        {
            // The price is checked before paying. The unit then lands in the slot as Bought
            // (boxed) or BoughtFast (visible), and BuyNumber rises afterward, which feeds
            // PriceDependenceValue.
            if (!Reference.GetPrice(payer).Check(payer)) { return false; }
            Reference.GetPrice(payer).Pay(payer);
            slot.SetUnit(ReferenceId, fastBuy ? UnitAction.BoughtFast : UnitAction.Bought);
            IncrementBuyNumber();
            return true;
        }

        /// <summary>
        /// Returns the earning for the time since lastEarnedTS without crediting it. E.g.
        /// CurrentEarning 4 over a time delta of 30 gives 120.
        /// </summary>
        public double GetEarning(double lastEarnedTS)
        {
            double timeDelta = ExtensionMethods.CurrentTime() - lastEarnedTS;

            double earned = CurrentEarning * timeDelta;
            return earned;
        }

        /// <summary>
        /// Computes the same amount as GetEarning but also adds it to the gold resource.
        /// </summary>
        public double Earning(double lastEarnedTS)
        {
            double timeDelta = ExtensionMethods.CurrentTime() - lastEarnedTS;

            double earned = CurrentEarning * timeDelta;
            ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.gold").Increment(earned);
            return earned;
        }

        public void IncrementBuyNumber()
        {
            BuyNumber++;
            Send();
        }

        /// <summary>
        /// Prices that depend on this record follow the number of purchases, not the number of
        /// copies owned.
        /// </summary>
        public override long PriceDependenceValue { get { return BuyNumber; } }

        public new ReferenceUnit Reference { get { return (ReferenceUnit)base.Reference; } }

        public string Bonus
        {
            get
            {
                return "";
            }
        }

        public DataUnitMerge(string id, IReference reference) : base(id, reference)
        {
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            BuyNumber = data.Extract<long>("buyNumber");
            OwnNumber = data.Extract<long>("ownNumber");
        }

        public DataUnitMerge(Dictionary<string, object> data) : base(data)
        {
        }

        public override Dictionary<string, object> Serialize()
        {
            var dict = base.Serialize();

            dict["buyNumber"] = BuyNumber;
            dict["ownNumber"] = OwnNumber;

            return dict;
        }

    }

    public class DataUnitsMerge : DataCollection
    {
        /// <summary>
        /// Walks units in list order, stops at the first never-owned unit, and returns the
        /// highest-level unit seen before it with level above 0. Returns null if the first unit has
        /// OwnNumber 0. E.g. owned levels 1, 2 and 3 followed by an unowned 4 give level 3.
        /// </summary>
        public DataUnitMerge CurrentUnit
        {
            get
            {
                long level = 0;
                DataUnitMerge unit = null;
                foreach (DataUnitMerge item in Items)
                {
                    if (item.OwnNumber == 0)
                        break;
                    var r = item.Reference;
                    if (r.Level > level)
                    {
                        level = r.Level;
                        unit = item;
                    }
                }

                return unit;
            }
        }
        public System.Action OnMerge { get; set; }

        protected override ReferenceType ReferenceType
        {
            get { return ReferenceType.Units; }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataUnitMerge(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataUnitMerge(Items.Count.ToString(), reference);
        }
        Dictionary<long, DataUnitMerge> itemsByLevel;

        public Dictionary<long, DataUnitMerge> ItemsByLevel
        {
            get
            {
                // Built once on first access from the current items and not rebuilt afterward;
                // when two units share a level, the later one wins.
                if (itemsByLevel == null)
                {
                    itemsByLevel = new Dictionary<long, DataUnitMerge>();
                    foreach (DataUnitMerge item in Items)
                    {
                        itemsByLevel[item.Reference.Level] = item;
                    }
                }
                return itemsByLevel;
            }
        }

        public override void Load(string key, Dictionary<string, object> data)
        {
            base.Load(key, data);

            // Subscribes the collection to every loaded unit's OnMerge, so a merge on any unit
            // reaches the collection's OnMerge.
            foreach (DataUnitMerge dataUnit in Items)
            {
                dataUnit.OnMerge += OnMergeMethod;
            }
        }

        public override void Load()
        {
            base.Load();

            // The parameterless load path needs the same subscription so merges are relayed either
            // way.
            foreach (DataUnitMerge dataUnit in Items)
            {
                dataUnit.OnMerge += OnMergeMethod;
            }
        }

        void OnMergeMethod()
        {
            if (OnMerge != null) { OnMerge(); }
        }
    }
}
