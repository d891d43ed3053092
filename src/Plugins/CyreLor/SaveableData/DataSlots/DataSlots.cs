/*
 * Board of slots that tracks how many units may work at once (Spawns) and the gold accumulated
 * while the player was away. Init tops the board up to at least four slots, and growth stops at
 * the reference's MaxSlots. Spawns is capped at MaxSpawns, and CheckSlots demotes busy slots
 * beyond that limit to Normal. GetOfflineEarningValue gathers offline earnings by asking each busy
 * slot for its full earning. OfflineEarning then pays them out with a multiplier chosen by how the
 * player claims them.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using CyreLor;

namespace CyreLor
{
    public class DataSlots : DataCollection
    {
        public long Spawns { get; set; }
        public double OfflineEarned { get; set; }
        /// <summary>
        /// Sums earning times speed over slots that have a unit and are Busy. EarningPerSecond
        /// below does the same over all occupied slots regardless of state.
        /// </summary>
        public double EarningInSecond
        {
            get
            {
                double earningInSecond = 0;
                foreach (DataSlot slot in Items)
                {
                    if (slot.DataUnit != null && slot.State == UnitState.Busy)
                    {
                        earningInSecond += slot.DataUnit.CurrentEarning * slot.DataUnit.CurrentSpeed;
                    }
                }
                return earningInSecond;
            }
        }

        public override double EarningPerSecond
        {
            get
            {
                double earningInSecond = 0;
                foreach (DataSlot slot in Items)
                {
                    if (slot.DataUnit != null)
                    {
                        earningInSecond += slot.DataUnit.CurrentEarning * slot.DataUnit.CurrentSpeed;
                    }
                }
                return earningInSecond;
            }
        }

        /// <summary>
        /// True while fewer occupied slots are Busy than Spawns allows. E.g. Spawns 2 with one busy
        /// slot gives true; with two busy slots, false.
        /// </summary>
        public bool HasFreeWay
        {
            get
            {
                int busy = 0;
                foreach (DataSlot item in Items)
                {
                    if (item.DataUnit != null && item.State == UnitState.Busy)
                    {
                        busy++;
                    }
                }
                return Spawns > busy;
            }
        }

        public bool GetOfflineEarning(IPayer payer, OfflineEarningGettingType gettingType)
        {
            // Each claim path applies a different multiplier to OfflineEarned: 1 for Usual, 3
            // after the gems price is paid, and 2 for ads.
            switch (gettingType)
            {
                case OfflineEarningGettingType.Ads:
                    if (Reference.OffLineEarningAdsPrice.Pay(payer, OnPay))
                    {
                        // For ads, the gold is credited in OnPay when it receives a true result,
                        // not here.
                        return true;
                    }
                    break;

                case OfflineEarningGettingType.Usual:
                    OfflineEarning(1);
                    return true;


                case OfflineEarningGettingType.Gems:
                    if (Reference.OffLineEarningGemsPrice.Pay(payer))
                    {
                        OfflineEarning(3);
                        return true;
                    };
                    break;
            }

            return false;
        }

        void OnPay(bool result)
        {
            if (result)
            {
                OfflineEarning(2);
            }
        }

        protected override ReferenceType ReferenceType { get { return ReferenceType.Slots; } }

        public new ReferenceSlots Reference { get { return (ReferenceSlots)base.Reference; } }

        /// <summary>
        /// Returns the first slot with no unit id, in list order, or null when every slot is
        /// occupied.
        /// </summary>
        public DataSlot GetFree()
        {
            foreach (DataSlot item in Items)
            {
                if (item.UnitId.IsNullOrEmpty())
                {
                    return item;
                }
            }
            return null;
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataSlot(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataSlot(Items.Count.ToString(), reference);
        }

        /// <summary>
        /// Spawns and OfflineEarned are read from the full saved data after the base collection is
        /// extracted.
        /// </summary>
        protected override void Extract(Dictionary<string, object> fullData)
        {
            base.Extract(fullData);

            Spawns = fullData.Extract<long>("spawns");
            OfflineEarned = fullData.Extract<double>("offlineEarned");
        }

        public void IncrementSpawns(long delta)
        {
            Spawns += delta;
            // Capped at MaxSpawns; CheckSlots then trims busy slots to the new limit.
            Spawns = (long)Mathf.Min(Spawns, Reference.MaxSpawns);
            CheckSlots();
            Send();
        }

        /// <summary>
        /// Walks slots in order and lets the first Spawns busy slots stay busy, setting each later
        /// busy slot to Normal. E.g. Spawns 2 with busy slots at positions 0, 1 and 3 leaves slot 3
        /// Normal.
        /// </summary>
        private void CheckSlots()
        {
            int busy = 0;
            foreach (DataSlot item in Items)
            {
                if (item.State == UnitState.Busy)
                {
                    busy++;
                    if (busy > Spawns)
                    {
                        busy--;
                        item.SetState(UnitState.Normal);
                    }
                }
            }
        }

        public void IncrementSlots(long delta)
        {
            if (delta > 0)
            {
                for (int i = 0; i < delta; i++)
                {
                    // Each added slot is checked against MaxSlots, so a large delta simply stops
                    // growing at the cap.
                    if (Reference.MaxSlots > Items.Count)
                    {
                        Add("slots.usual");
                    }
                }
            }
            else
            {
                // Shrinking removes slots from the end of the list.
                for (int i = 0; i < Mathf.Abs(delta); i++)
                {
                    Items.RemoveAt(Items.Count - 1);
                }
            }

            Send();
        }

        protected override void Init()
        {
            base.Init();
            // Ensures at least four slots. E.g. with one saved slot, three "slots.usual" slots are
            // added.
            if (Items.Count == 0 || Items.Count < 4)
            {
                var diff = 4 - Items.Count;
                for (int i = 0; i < diff; i++)
                {
                    Add("slots.usual");
                }
            }
            // A zero Spawns becomes 2 before busy slots are trimmed to fit.
            if (Spawns == 0)
            {
                Spawns = 2;
            }
            CheckSlots();
        }

        /// <summary>
        /// Adds each busy slot's full earning to OfflineEarned. Each call resets that slot's clock,
        /// so repeated calls add only newly elapsed time.
        /// </summary>
        public double GetOfflineEarningValue()
        {
            foreach (DataSlot slot in Items)
            {
                if (slot.State == UnitState.Busy)
                {
                    OfflineEarned += slot.GetFullEarning();
                }
            }
            Send();
            return OfflineEarned;
        }

        /// <summary>
        /// Does nothing when OfflineEarned is zero. Otherwise it credits OfflineEarned times koeff
        /// to gold, clears the total and returns the cleared value, 0. E.g. 500 earned with koeff 3
        /// adds 1500 gold.
        /// </summary>
        double OfflineEarning(long koeff)
        {
            if (OfflineEarned == 0)
            {
                return 0;
            }
            ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.gold").Increment(OfflineEarned * koeff);
            OfflineEarned = 0;

            Send();
            return OfflineEarned;
        }

        public override Dictionary<string, object> Serialize()
        {
            var dict = base.Serialize();

            dict["spawns"] = Spawns;
            dict["offlineEarned"] = OfflineEarned;
            return dict;
        }
    }
}
