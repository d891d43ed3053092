/*
 * Models one farm slot that holds a plant and turns its seeds into gold over time. Income per
 * interval multiplies the reference value by the plant level bonus, seed count, seed-threshold and
 * bonus modifiers and a global modifier. Seed thresholds and a global modifier shorten the
 * interval. UpdateIncome derives ready income from time since LastCollectedTS, CollectReadyIncome
 * pays it to the farm, and SaveCollectedTS carries partial intervals forward. Changes are
 * announced through the Action callbacks, and ProfileLoaded wires bonus changes in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.FARM
{
	public class DataSlotFarm : Data, ISubscriber
	{
        private ReferencePlants refPlants;
	    private ReferencePlants RefPlants
	    {
	        get
	        {
	            if (refPlants == null)
                    refPlants = ReferenceType.Plants.GetRefs<ReferencePlants>();

                    return refPlants;
	        }
	    }

	    private ReferencePlant refPlant;
	    private ReferencePlant RefPlant
	    {
	        get
	        {
	            if (refPlant == null)
	                refPlant = ReferenceType.Plants.GetRef<ReferencePlant>(PlantId);

	            return refPlant;
	        }
	    }

	    private DataFarm farm;
	    private DataFarm Farm
        {
	        get
	        {
	            if (farm == null)
	                farm = ReferenceType.Farm.GetDatas<DataFarm>();

	            return farm;
	        }
	    }

        /// <summary>
        /// Index of the highest seed threshold already announced. -1 means none, so reaching the
        /// first threshold raises the change event.
        /// </summary>
        private int plantCountLastIntervalModConsidered = -1;
        private int plantCountLastProfitModConsidered = -1;
		/// <summary>
		/// Halved once per seed threshold reached, so two thresholds give 0.25. It multiplies
		/// IncomeInterval.
		/// </summary>
		private double incomeIntervalMod = 1;

		/// <summary>
		/// Doubled once per profit threshold reached, so two thresholds give 4.
		/// </summary>
		private int profitsModSeedsCount = 1;
	    /// <summary>
	    /// Product of the earning grade coefficients of the slot's permanent profit bonuses. It is
	    /// 1 for an empty slot.
	    /// </summary>
	    private int profitsModBonuses = 1;

	    /// <summary>
	    /// Share of the running interval already elapsed, set by UpdateIncome. It stays at 0 while
	    /// a manual slot waits to be collected.
	    /// </summary>
	    private double incomeProgressPercent;
        private double incomeProgressTime;
        public double IncomeProgressPercent => incomeProgressPercent;

        /// <summary>
        /// Start of the interval in progress. SaveCollectedTS copies it into LastCollectedTS, so a
        /// partial interval is not lost when income is collected.
        /// </summary>
        private double currentIntervalStart;
        /// <summary>
        /// Set when a non-automated slot has finished an interval that has not been collected. It
        /// is saved, so it survives reloads.
        /// </summary>
        private bool notAutomatedIntervalCompleted;
		
		/// <summary>
		/// An empty slot is priced with StartPrice; once it has seeds, the regular Price applies.
		/// </summary>
		public IPrice CurrentPrice => seedsCount == 0 ? Reference.StartPrice : Reference.Price;

	    public ReferenceSlotFarm Reference => (ReferenceSlotFarm)base.Reference;


        /// <summary>
        /// Counts seeds beyond the first, so it is 0 for an empty or single-seed slot.
        /// </summary>
        public override long PriceDependenceValue => Math.Max(0, SeedsCount - 1);
        
		public double IncomeInterval
		{
			get
			{
                // Example: a reference interval of 60, two thresholds reached (mod 0.25) and a
                // global mod of 1 give 15.
                return Reference.IncomeInterval * incomeIntervalMod * IncomeIntervalGlobalMod;
			}
		}
	    
	    private int incomeValueRequest = 9;

		/// <summary>
		/// <para>The value of income for collecting.</para>
		/// </summary>
		public double IncomeValue
		{
			get
			{
			    // The counter advances on each read and wraps to 0 once it exceeds 10 /
			    // incomeIntervalMod, which is 20 when the mod is 0.5. The returned value does not
			    // depend on it.
			    incomeValueRequest++;

			    if (incomeValueRequest > 10.0 / incomeIntervalMod)
			        incomeValueRequest = 0;

			// Income is linear in SeedsCount and also multiplied by the seed-threshold modifier.
			// Reaching a profit threshold therefore doubles income on top of the added seed.
			return Reference.IncomeValue * DataPlant.ProfitsLevelBonus * profitsModSeedsCount *
			       profitsModBonuses * SeedsCount * IncomeValueGlobalMod;
			}
		}

		private long seedsCount;

		public long  SeedsCount => seedsCount;

	    private bool automation;

		public bool  Automation => automation;

		public double AddSeedsPrice(IPayer payer, long count = 1) => CurrentPrice.GetAmount(payer, count);

        /// <summary>
        /// Includes additionalProfits, which UpdateIncome does not recompute. They stay until
        /// collection or Clear.
        /// </summary>
        public double IncomeReady => incomeReady + additionalProfits;
        private double incomeReady;

		/// <summary>
		/// Manual slots earn only per collected interval, so their per-second rate is 0.
		/// </summary>
		public double IncomePerSecond => Automation ? IncomeValue / IncomeInterval : 0;
		public double IncomeValueGlobalMod => ReferenceType.Plants.GetDatas<DataPlants>().IncomeProfitGlobalMod;
		public double IncomeIntervalGlobalMod => ReferenceType.Plants.GetDatas<DataPlants>().IncomeIntervalGlobalMod;

		public double LastCollectedTS { get; set; }

	    public string PlantId { get; set; }
	    public bool IsFilled => !string.IsNullOrEmpty(PlantId);

        private SlotState state = SlotState.Disabled;

        public SlotState State
        {
            get { return state; }
            // Every assignment raises OnStateChange, even when the value is unchanged.
            private set
            {
                state = value;
                OnStateChange?.Invoke();
            }
        }

        public Action OnStateChange { get; set; }
        public Action OnLocalIntervalModChanged { get; set; }
        public Action OnLocalProfitsModChanged { get; set; }   // Through seeds count
        public Action OnLocalBonusesModChanged { get; set; }   // Through profile bonuses
        public Action OnPlantAdded { get; set; }
	    public Action OnSeedsAdded { get; set; }
	    public Action OnClear { get; set; }
        public Action OnIncomeIncreased { get; set; }

        private double additionalProfits;
        private double incomeCoeff = 1; // MultiplyCurrentIncomeTemporarily's: UpdateIncome keeps it
        private long seedsCount_lastCollecting;

	    private DataResource gold;
	    private DataResource Gold
	    {
	        get
	        {
	            if (gold == null)
	                gold = ReferenceType.Resources.GetData<DataResource>("resources.gold");

                return gold;
	        }
	    }

	    private DataPlant dataPlant;
		public DataPlant DataPlant
		{
			get
			{
				if (PlantId.IsNullOrEmpty())
                    return null;
                
				// Reloaded when PlantId no longer matches, so replacing the plant does not return
				// the old plant's data.
				if (dataPlant == null || dataPlant.ReferenceId != PlantId)
					dataPlant = ReferenceType.Plants.GetData<DataPlant>(PlantId);

				return dataPlant;
			}
		}

		public string Description
		{
			get { return ""; }
			set { }
		}

		/// <summary>
		/// Both constructors subscribe to the common profile, so Reaction receives ProfileLoaded.
		/// </summary>
		public DataSlotFarm(string id, IReference reference) : base(id, reference)
		{
			StaticType.ProfileCommon.AddSubscriber(this);
		}

		public DataSlotFarm(Dictionary<string, object> data) : base(data)
		{
			StaticType.ProfileCommon.AddSubscriber(this);
		}

		///
		/// Events methods
		///
		public void UpdateIncome()
		{
		    double now = ExtensionMethods.CurrentTime();
            double diff = now - LastCollectedTS;
            // Counts whole intervals since the last collection. Trace with automation:
            // LastCollectedTS 100, now 175 and interval 30 give diff 75, 2 intervals,
            // currentIntervalStart 160, progress time 15 and percent 0.5.
            int intervalsPassed = (int)(diff / IncomeInterval);

		    currentIntervalStart = LastCollectedTS + (intervalsPassed * IncomeInterval);
			
			// When non-automated the client can not allow more
			// than 1 interval to be finished without player
			if (!Automation && intervalsPassed >= 1)
            {
                intervalsPassed = 1;

                incomeProgressTime = 0;
                incomeProgressPercent = 0;
                notAutomatedIntervalCompleted = true;
            }
            else
            {
                incomeProgressTime = diff - (intervalsPassed * IncomeInterval);
                incomeProgressPercent = incomeProgressTime / IncomeInterval;
            }
            


            var incomeReadyBefore = incomeReady;

            // incomeReady is recomputed from the interval count each time rather than accumulated.
            // The extra interval keeps the income of a manual interval that finished before
            // automation was switched on and is still uncollected. incomeCoeff applies temporary
            // multipliers.
            incomeReady = GetIncomeForCustomIntervalsNumber(intervalsPassed + (Automation && notAutomatedIntervalCompleted ? 1 : 0)) * incomeCoeff;

		    // The callback fires only when ready income grows.
		    if (incomeReady > incomeReadyBefore)
                OnIncomeIncreased?.Invoke();
			
		}

		public void SetPlant(string plantId, IPayer payer)
		{
			PlantId = plantId;
		    Farm.Resources.GetItem<DataResource>("resources.cropsTotal").Increment();
			// The first seed is charged at CurrentPrice, which is StartPrice while seedsCount is
			// 0.
			AddSeeds(1, payer);

		    State = SlotState.Normal; // This will let user to collect income immediately

            // Forces timing to restart from now for the new plant.
            SaveCollectedTS(true);

			OnPlantAdded?.Invoke();
			
			var eventName = "plants";

			var parameters = new Dictionary<string, object>();
			parameters["category"]	= eventName;
			parameters["slot"]    	= Reference.Group;
			parameters["plantID"] 	= PlantId;
			// The "harvests" parameter reports the farm's market resource value.
			parameters["harvests"]	= Farm.Resources.GetItem<DataResource>("resources.market").Value;

			StaticType.Analytics.Instance<IAnalytics>().SendEvent(eventName, parameters);
		}

	    public void SetAutomation(bool auto)
	    {
	        automation = auto;
            // If a manual interval had finished, timing restarts from now. Otherwise
            // currentIntervalStart is kept, so the running interval's progress carries into the
            // new mode.
            SaveCollectedTS(notAutomatedIntervalCompleted);
	    }

		public void AddSeeds(long count, IPayer payer, bool direct = false)
		{
		    // direct adds seeds without paying. Otherwise a failed payment returns and leaves
		    // everything unchanged.
		    if (!direct && !CurrentPrice.Pay(payer, null, count))
		        return;

		    Farm.Resources.GetItem<DataResource>("resources.seedsPlantedTotal").Increment(count);

			seedsCount += count;

		    // Modifiers are recomputed after the count changes, so the new thresholds take effect
		    // before Send and OnSeedsAdded.
		    UpdateIncomeIntervalMod();
		    UpdateProfitsModSeedsCount();
            Send();

		    OnSeedsAdded?.Invoke();
		}

	    public double CollectReadyIncome()
	    {
		    // The amount taken includes additionalProfits. Both income stores and the
		    // manual-completion flag are reset before gold is added.
		    double result = IncomeReady;

            incomeReady = 0;
		    additionalProfits = 0;
            notAutomatedIntervalCompleted = false;

            Farm.AddGold(result);

            // Manual slots restart timing from now. Automated slots keep currentIntervalStart, so
            // the time after the last whole interval still counts.
            SaveCollectedTS(!automation);

            return result;
        }

        public double GetReadyIncome()
        {
            // A continuous estimate from IncomePerSecond, so it returns 0 for manual slots however
            // much time has passed.
            return GetIncomeSince(LastCollectedTS);
        }

        public void SaveCollectedTS(bool update = false)
		{
		    // A currentIntervalStart below 1 means it was never set (it is 0 after Clear), so the
		    // current time is used.
		    if (update || currentIntervalStart < 1)
                currentIntervalStart = ExtensionMethods.CurrentTime();

		    LastCollectedTS = currentIntervalStart;

            Send();
		}

	    public KeyValuePair<int, int> GetClosestModCount()
	    {
	        var refPlants = ReferenceType.Plants.GetRefs<ReferencePlants>();
	        var list = new List<int>();

	        // Both threshold lists are merged and sorted. It returns the last threshold at or
	        // below seedsCount (0 if none) and the first one above it. Example: lists [10, 50] and
	        // [25] with 30 seeds give (25, 50). Once every threshold is reached it returns (0, 0).
	        list.AddRange(refPlants.plantCountIntervalsMods);
	        list.AddRange(refPlants.plantCountProfitMods);

	        list.Sort((one, two) => one.CompareTo(two));

	        for (int i = 0; i < list.Count; i++)
	        {
	            if (seedsCount < list[i])
	                return new KeyValuePair<int, int>(i > 0 ? list[i - 1] : 0, list[i]);
	        }

	        return new KeyValuePair<int, int>(0, 0);
	    }

        private void UpdateIncomeIntervalMod(bool silentMode = false)
	    {
	        var refs = ReferenceType.Plants.GetRefs<ReferencePlants>().plantCountIntervalsMods;
            var plantCountIntervalMod = 1d;
            bool updated = false;

	        // The list is read as ascending: the loop stops at the first unmet threshold. Example:
	        // [10, 25, 50] with 30 seeds gives two halvings, 0.25.
	        for (int i = 0; i < refs.Count; i++)
	        {
                if (seedsCount < refs[i])
	                break;

                plantCountIntervalMod *= 1.0 / 2;

                // The marker only grows until Clear, so each threshold announces at most once.
                // silentMode skips the callback during load.
                if (plantCountLastIntervalModConsidered < i)
	            {
	                plantCountLastIntervalModConsidered = i;
	                updated = true;
	            }
            }
			
            incomeIntervalMod = plantCountIntervalMod;

            if (updated && !silentMode)
                OnLocalIntervalModChanged?.Invoke();
        }

        private void UpdateProfitsModSeedsCount(bool silentMode = false)
	    {
	        var pmRefs = ReferenceType.Plants.GetRefs<ReferencePlants>().plantCountProfitMods;
	        int pmSeedsMod = 1;
	        bool updated = false;

	        for (int i = 0; i < pmRefs.Count; i++)
	        {
	            if (seedsCount < pmRefs[i])
	                break;

	            // Same threshold walk as the interval modifier, but doubling: [10, 25] with 30
	            // seeds gives 4.
	            pmSeedsMod *= 2;

                if (plantCountLastProfitModConsidered < i)
                {
                    plantCountLastProfitModConsidered = i;
                    updated = true;
                }
            }

	        profitsModSeedsCount = pmSeedsMod;

            if (updated && !silentMode)
                OnLocalProfitsModChanged?.Invoke();
        }

        private void UpdateProfitsModBonuses()
	    {
	        int pmValue = 1;

	        if (IsFilled)
	        {
	            var data = ReferenceType.PermatentBonuses.GetData<DataBonusFarm>("pBonus.slot.profits." + Reference.Group);
	            // Each coefficient is the grade's current setting + 1, so a setting of 0
	            // multiplies by 1. The seeds bonus may be absent and then counts as 1. Example:
	            // settings 2 and 1 give 3 × 2 = 6.
	            int gradCoeff = (int)data.CurrentGrade.Settings[SettingName.Earning].current + 1;

                data = ReferenceType.PermatentBonuses.GetData<DataBonusFarm>("pBonus.slot.profits.seeds." + Reference.Group);
	            int gradCoeffSeeds = data == null ? 1 : ((int)data.CurrentGrade.Settings[SettingName.Earning].current + 1);

	            pmValue = gradCoeff * gradCoeffSeeds;
	        }

	        // The callback fires only when the product actually changes.
	        bool updated = pmValue != profitsModBonuses;
	        profitsModBonuses = pmValue;

            if (updated)
                OnLocalBonusesModChanged?.Invoke();
        }

        public double GetIncomeSince(double sinceTimeStamp)
        {
            // Income grows linearly with the seconds elapsed since the given timestamp.
            return IncomePerSecond * (ExtensionMethods.CurrentTime() - sinceTimeStamp);
        }

        public double GetIncomeForCustomIntervalsNumber(int intervals)
        {
            return IncomeValue * intervals;
        }

	    public void ChangeMode(GardenMode mode)
	    {
	        switch (mode)
	        {
	            case GardenMode.AddPlants:
	            {
	                // Empty slots keep their state in both modes.
	                if (DataPlant != null)
	                    State = SlotState.PlantOff;

	                break;
	            }

	            case GardenMode.Income:
	            {
	                if (DataPlant != null)
	                    State = SlotState.Normal;

	                break;
	            }
	        }
	    }

		///
		/// Consider the plant selected
		///
	    public void ToggleProperState(IPayer payer, long pcmValue)
	    {
	        if (DataPlant == null)
	        {
	            // An empty slot is offered for planting only when the sun bonus is off and gold
	            // covers one seed at CurrentPrice.
	            State = !Farm.IsBonusSunActive && Gold.Value >= AddSeedsPrice(payer) ? SlotState.AddPlant : SlotState.AddPlantOff;
	            return;
	        }

	        if (State != SlotState.Normal)
	        {
	            // A filled slot outside Normal checks gold against the price of pcmValue seeds.
	            State = Gold.Value >= AddSeedsPrice(payer, pcmValue) ? SlotState.PlantToMaxPossible : SlotState.PlantToMaxImpossible;
	            return;
	        }

	        // Normal stays Normal, which re-raises OnStateChange.
	        State = SlotState.Normal;
	    }

	    public void Clear() // Clear garden, uninstall plant
		{
			PlantId = null;
		    dataPlant = null;
			automation = false;
			seedsCount = 0;

			LastCollectedTS = 0;
            currentIntervalStart = 0;

            incomeIntervalMod = 1;
            profitsModSeedsCount = 1;

            incomeReady = 0;
		    additionalProfits = 0;

            State = SlotState.Disabled;

            // Markers return to -1, so thresholds announce again as seeds are added after
            // replanting.
            plantCountLastIntervalModConsidered = -1;
            plantCountLastProfitModConsidered = -1;

		    ((ReferencePrice)Reference.Price).DiscountId = "";

            OnClear?.Invoke();

			Send();
		}

        public void AddAdditionalProfit(double value = -1)
        {
          double added = additionalProfits;

          // -1 is a sentinel meaning add the current IncomeReady, which already includes
          // additionalProfits. Example: incomeReady 40 and additional 10 give additional 60 and
          // IncomeReady 100.
          additionalProfits += value == -1 ? IncomeReady : value;

          if (additionalProfits != added)
              OnIncomeIncreased?.Invoke();

          Send();
        }

	    public void MultiplyCurrentIncomeTemporarily(double coeff)
	    {
	        double inc = incomeReady;

	        incomeCoeff *= coeff;
	        // Scales the whole ready total by coeff while additionalProfits stays as it is, so the
	        // multiplied share lands in incomeReady. Example: 40 and 10 with coeff 2 give
	        // incomeReady 90 and IncomeReady 100.
	        incomeReady = IncomeReady * coeff - additionalProfits;

            if (IncomeReady != inc)
                OnIncomeIncreased?.Invoke();
        }

		public override void Deserealize(Dictionary<string, object> data)
		{
			base.Deserealize(data);
			
		    StaticType.ProfileCommon.AddSubscriber(this);
		    StaticType.UI.AddSubscriber(this);

		    PlantId = data.Extract<string>("plantId");
			LastCollectedTS = data.Extract<double>("lastCollectedTS");
            // Resumes the running interval from the stored collection time.
            currentIntervalStart = LastCollectedTS;

			seedsCount = (int)data.Extract<long>("seedsCount");
			incomeIntervalMod = data.Extract<double>("incomeIntervalMod");
			profitsModSeedsCount = (int)data.Extract<long>("incomeValueMod");
			automation = data.Extract<bool>("automation");
            // Two stored keys differ from the field names: "incomeValueMod" holds
            // profitsModSeedsCount and "timeWarp" holds additionalProfits.
            additionalProfits = data.Extract<double>("timeWarp");
            notAutomatedIntervalCompleted = data.Extract<bool>("notAutomatedIntervalCompleted");
			
			// A stored 0 would zero the interval or the income, so it is treated as 1.
			if (incomeIntervalMod == 0)
				incomeIntervalMod = 1;

            if (profitsModSeedsCount == 0)
                profitsModSeedsCount = 1;

            // Modifiers are recomputed from seedsCount, overriding the stored values. This also
            // silently restores the markers, so thresholds reached before the save do not announce
            // again.
            UpdateIncomeIntervalMod(silentMode: true);
		    UpdateProfitsModSeedsCount(silentMode: true);

            if (string.IsNullOrEmpty(PlantId))
		        return;
            
            // Only filled slots leave Disabled on load.
            State = SlotState.Normal;
		}

		public override Dictionary<string, object> Serialize()
		{
			var result = base.Serialize();
			
			result["plantId"]				= PlantId;
			result["seedsCount"]			= seedsCount;
			result["lastCollectedTS"]		= LastCollectedTS;
			result["incomeIntervalMod"]		= incomeIntervalMod;
			result["incomeValueMod"]		= profitsModSeedsCount;
			result["automation"]			= automation;
		    result["timeWarp"]              = additionalProfits;
		    result["notAutomatedIntervalCompleted"] = notAutomatedIntervalCompleted;
			
			return result;
		}



        /// 
        /// Reactions
        /// 
		public void Reaction(Message message, params object[] parameters)
		{
			switch (message)
			{
                case Message.ProfileLoaded:
                {
		            // Changes to either profit bonus recompute profitsModBonuses. The seeds bonus
		            // is optional.
		            var profitBonus = ReferenceType.PermatentBonuses.GetData<DataBonusFarm>(Reference.ProfitsBonusID);

		            profitBonus.OnChangedItem += () => UpdateProfitsModBonuses();

		            if (!Reference.ProfitsSeedsBonusID.IsNullOrEmpty())
		            {
                        var profitSeedsBonus = ReferenceType.PermatentBonuses.GetData<DataBonusFarm>(Reference.ProfitsSeedsBonusID);
                        profitSeedsBonus.OnChangedItem += () => UpdateProfitsModBonuses();
                    }

                    UpdateProfitsModBonuses();
                    incomeCoeff = Farm.IsBonusSunActive ? 2 : 1; // the sun doubles while it lasts

                    var automationBonus = ReferenceType.PermatentBonuses.GetData<DataBonusFarm>(Reference.AutomationBonusID);
		            // Automation is on exactly at grade 1. Changes go through SetAutomation, so
		            // the collection timing is saved.
		            automationBonus.OnChangedItem += () => SetAutomation(automationBonus.Grade == 1);

		            break;
                }
			}
		}
	}
}
