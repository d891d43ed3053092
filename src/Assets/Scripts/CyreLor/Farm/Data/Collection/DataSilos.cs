/*
 * Tracks the silo level and grade, and computes profit that builds up while the player is idle. A
 * coroutine started in Extract ticks once a second and compares the current time with
 * LastActiveTS. Once at least 60 time units have passed, it sets IdleProfit to the capped elapsed
 * time times the slots' earning rate and fires OnIdle. Collect pays that amount out as gold and
 * Reset discards it; both restamp the time and fire OnCollected. Buy moves to the next entry in
 * Items when its price can be paid. Level, grade, timestamp and the received flag are saved
 * alongside the base data.
 */
using CyreLor.FARM;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
namespace CyreLor
{
    using static ExtensionsBase;

    public class DataSilos : DataCollection, ISubscriber
    {
        private DataFarm farm;
        private DataResource data;
        /// <summary>
        /// Looks the farm collection up on first use and keeps it.
        /// </summary>
        private DataFarm Farm => farm == null ? farm = GetDatas<DataFarm>(ReferenceType.Farm) : farm;

        public new ReferenceSilos Reference => (ReferenceSilos)base.Reference;

        /// <summary>
        /// While false, each coroutine tick restamps LastActiveTS, so no idle time builds up.
        /// </summary>
        public bool SiloReceived { get; set; } = false;
        public long CurrentGrade { get; private set; }
        public long CurrentLevel { get; private set; }

        /// <summary>
        /// Level 0 maps to the first item, so CurrentLevel doubles as an index into Items.
        /// </summary>
        public DataSilo CurrentSilo => (DataSilo)Items[(int)CurrentLevel];

        public double LastActiveTS { get; set; }
        public double IdleProfit { get; set; }

        public System.Action OnLevelBought { get; set; }
        public System.Action OnIdle { get; set; }
        public System.Action OnCollected { get; set; }


        public DataSilo NextSilo
        {
            get
            {
                // At the last entry there is no next silo; MaxLevel is true exactly then.
                if (CurrentLevel + 1 >= Items.Count)
                {
                    return null;
                }
                return (DataSilo)Items[(int)CurrentLevel + 1];
            }
        }

        public bool MaxLevel => NextSilo == null;

        public void Reset()
        {
            IdleProfit = 0;
            SaveTS();
            OnCollected?.Invoke();
        }

        /// <summary>
        /// Pays the same amount to the farm's gold and to the "resources.gold.season" counter. For
        /// example, IdleProfit 500 with multiply 2 adds 1000 to each.
        /// </summary>
        public void Collect(double multiply = 1)
        {
            Farm.AddGold(IdleProfit * multiply);
            GetData<DataResource>(ReferenceType.Resources, "resources.gold.season").Increment(IdleProfit * multiply);

            IdleProfit = 0;
            SaveTS();
            OnCollected?.Invoke();
        }

        /// <summary>
        /// IdleProfit is computed once per idle stretch. While it is non-zero, ticks leave both the
        /// profit and the timestamp unchanged until Collect or Reset clears them.
        /// </summary>
        private IEnumerator CoroutineUpdateTS()
        {
            while (true)
            {
                yield return new WaitForSeconds(1);

                if (SiloReceived == false)
                {
                    SaveTS();
                    continue;
                }

                double newTS = ExtensionMethods.CurrentTime();
                double secSC = newTS - LastActiveTS;
                // The gap is capped at the current silo's Period * 60. For example, Period 120
                // caps it at 7200, however long the player was away.
                secSC = Math.Min(secSC, CurrentSilo.Reference.Period * 60);

                if (secSC >= 60 && IdleProfit == 0)
                {
                    DataSlotsFarm slots = GetDatas<DataSlotsFarm>(ReferenceType.Slots);
                    IdleProfit = secSC * slots.EarningPerSecond;

                    if (IdleProfit != 0)
                    {
                        OnIdle?.Invoke();
                    }

                }
                else if (secSC < 60)
                {
                    // Gaps under 60 restamp the time, so brief pauses never add up to idle profit.
                    SaveTS();

                }
            }
        }

        private void SaveTS()
        {

            LastActiveTS = ExtensionMethods.CurrentTime();
            Send();
        }
        /// <summary>
        /// Expects a next level to exist, since NextSilo is null at the top level. A LevelUp entry
        /// raises the grade as well as the level. Send runs whether or not the purchase went
        /// through.
        /// </summary>
        public void Buy(IPayer Payer)
        {
            if (NextSilo.Reference.Price.Check(Payer))
            {
                NextSilo.Reference.Price.Pay(Payer);
                if (NextSilo.Reference.LevelUp == true)
                {
                    CurrentGrade++;
                }
                CurrentLevel++;

                OnLevelBought?.Invoke();
            }
            Send();
        }
        protected override ReferenceType ReferenceType => ReferenceType.Silos;

        protected override Data Create(Dictionary<string, object> dictionary) => new DataSilo(dictionary);

        protected override Data Create(IReference reference) => new DataSilo(Items.Count.ToString(), reference);

        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> data = base.Serialize();
            data["currentLevel"] = CurrentLevel;
            data["lastActiveTS"] = LastActiveTS;
            data["currentGrade"] = CurrentGrade;
            data["siloReceived"] = SiloReceived;

            return data;
        }

        protected override void Extract(Dictionary<string, object> fullData)
        {
            base.Extract(fullData);
            CurrentLevel = Extract<long>(fullData, "currentLevel");
            CurrentGrade = Extract<long>(fullData, "currentGrade");
            LastActiveTS = Extract<double>(fullData, "lastActiveTS");
            SiloReceived = Extract<bool>(fullData, "siloReceived");

            if (LastActiveTS < 1) // Если данных о времени последнего визита нет
            {
                SaveTS();
            }
            // The update loop starts only after the saved timestamp and received flag have been
            // read.
            Instance<ICoroutines>(StaticType.Coroutines).StartStaticCoroutine(this, CoroutineUpdateTS());

        }


        protected override void Init()
        {
            base.Init();
        }

        public void Reaction(Message message, params object[] parameters)
        {
        }
    }
}
