/*
 * Board slot that may hold one unit by id, together with a display state, a box type recording how
 * the unit arrived, and the time it last paid out. Earnings come from the unit, based on the time
 * elapsed since LastEarnedTS. The timestamp is then reset so the same interval is not counted
 * twice. SetUnit places or clears a unit, picks the state and box type from the action, and bumps
 * the unit's ownership count for most actions.
 */
using System.Collections.Generic;
using UnityEngine;
using CyreLor;

namespace CyreLor
{
    public class DataSlot : Data
    {
        public double LastEarnedTS { get; set; }
        public string UnitId { get; set; }
        public UnitState State { get; set; }
        public UnitBoxType BoxType { get; set; }
        private DataUnitMerge dataUnit;
        public void SetState(UnitState state)
        {
            State = state;
            // Entering Busy restarts the earning clock, so time spent outside Busy is not paid
            // out.
            if (State == UnitState.Busy)
            {
                LastEarnedTS = ExtensionMethods.CurrentTime();
            }
            Send();
        }



        public DataUnitMerge DataUnit
        {
            get
            {
                // An empty slot has no unit. Otherwise the cached record is reused until UnitId
                // changes, then fetched again from the profile's units collection.
                if (UnitId.IsNullOrEmpty()) { return null; }
                if (dataUnit == null || dataUnit.ReferenceId != UnitId)
                {
                    dataUnit = ((IPayer)ExtensionsBase.Instance<IProfileCommon>(StaticType.ProfileCommon)).GetDatas<DataUnitsMerge>(ReferenceType.Units).GetItem<DataUnitMerge>(UnitId);
                }
                return dataUnit;
            }
        }

        public double Earning(float k)
        {
            // A zero timestamp means earning never started: the clock is started and this call
            // pays nothing.
            if (LastEarnedTS == 0)
            {
                SaveEarningTS();
                return 0;
            }

            // The unit's Earning call adds the unscaled amount to gold; k only scales the value
            // returned here.
            double earning = DataUnit.Earning(LastEarnedTS) * k;
            SaveEarningTS();
            return earning;
        }

        /// <summary>
        /// Unlike Earning, this computes the amount without crediting gold, resets the clock, and
        /// scales the result by the offline-earning bonus.
        /// </summary>
        public double GetFullEarning()
        {
            if (LastEarnedTS == 0)
            {
                SaveEarningTS();
                Send();
                return 0;
            }
            double earning = DataUnit.GetEarning(LastEarnedTS);
            SaveEarningTS();
            Send();
            return earning * ExtensionsBase.Instance<ISummaryInfo>(StaticType.SummaryInfo).GetSummary(SettingName.OfflineEarning).Bonus;
        }

        public void SaveEarningTS()
        {
            LastEarnedTS = ExtensionMethods.CurrentTime();
        }


        public void SetUnit(string unitId, UnitAction action)
        {
            UnitId = unitId;
            // Removed and the default action do not count as acquiring the unit. Every other
            // action increments the unit's OwnNumber, flagged as a merge only for Merged.
            bool changed = action != UnitAction.Removed && action != default(UnitAction);

            if (!UnitId.IsNullOrEmpty())
            {
                if (changed) { DataUnit.IncrementOwnNumber(action == UnitAction.Merged); }

                // Generated, gold-generated and bought units arrive hidden in a box of the
                // matching type. Other actions, such as Merged or BoughtFast, make the unit
                // visible at once.
                if (action == UnitAction.GeneratedGold || action == UnitAction.Generated)
                {
                    State = UnitState.Hidden;
                    BoxType = (action == UnitAction.GeneratedGold ? UnitBoxType.Gold : UnitBoxType.Generated);
                }
                else if (action == UnitAction.Bought)
                {
                    State = UnitState.Hidden;
                    BoxType = UnitBoxType.Bought;
                }
                else
                {
                    State = UnitState.Normal;
                }


            }
            else
            {
                // Clearing the slot hides it, and BoxType keeps its previous value.
                State = UnitState.Hidden;
            }

            Send();
        }

        public DataSlot(string id, IReference reference) : base(id, reference)
        {
        }

        public DataSlot(Dictionary<string, object> data) : base(data)
        {
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            UnitId = data.Extract<string>("unitId");
            State = (UnitState)data.Extract<long>("state");
            BoxType = (UnitBoxType)data.Extract<long>("boxType");
            LastEarnedTS = data.Extract<double>("lastEarnedTS");
            // A saved Busy slot with no unit is corrected to Hidden on load, which also calls
            // Send.
            if (UnitId.IsNullOrEmpty() && State == UnitState.Busy)
            {
                SetState(UnitState.Hidden);
            }
        }

        public override Dictionary<string, object> Serialize()
        {
            var dict = base.Serialize();

            dict["unitId"] = UnitId;
            // State and BoxType are written as enum values and read back in Deserealize by casting
            // a long.
            dict["state"] = State;
            dict["boxType"] = BoxType;
            dict["lastEarnedTS"] = LastEarnedTS;

            return dict;
        }
    }
}
