/*
 * Holds the farm game's save data: a slot collection that totals income, banks idle income and
 * pays it into gold, a time-warp item that grants lump-sum income to slots, and a profile that
 * registers, loads, serializes and looks up every farm collection. ProfileFarm.Deserealize loads
 * each collection under its key and then calls Loaded, and Serialize writes the same keys back.
 * Idle income moves from the slots into IncomeIdle through GetIdleIncome(), and CollectIdleIncome
 * then credits it to gold at 1× or at 2× after a successful ad payment. A NextSeason message
 * clears every slot.
 */
namespace CyreLor.FARM
{
    using CyreLor;
    using System.Collections.Generic;

    /// <summary>
    /// Collection of farm slots that also keeps a banked idle-income total, IncomeIdle, which is
    /// persisted under "idleIncome" alongside the base collection data.
    /// </summary>
    public class DataSlotsFarm : DataCollection, ISubscriber
    {
        public double IncomeIdle { get; set; }
        /// <summary>
        /// Counts only slots whose DataPlant is set. For example, slots earning 2.5 and 4 plus one
        /// empty slot give 6.5.
        /// </summary>
        public override double EarningPerSecond
        {
            get
            {
                double sum = 0;
                foreach (DataSlotFarm slot in this.Items)
                {
                    if (slot.DataPlant != null)
                        sum += slot.IncomePerSecond;
                }
                return sum;
            }
        }
        /// <summary>
        /// Forwards the coefficient to each slot with IsFilled true and skips empty slots; any
        /// lasting effect depends on the slot's own implementation.
        /// </summary>
        public void MultiplyCurrentIncomeTemporarily(double coeff)
        {
            DataSlotFarm slot = null;
            for (int i = 0; i < Items.Count; i++)
            {
                slot = (DataSlotFarm)Items[i];
                if (slot.IsFilled)
                {
                    slot.MultiplyCurrentIncomeTemporarily(coeff);
                }
            }
        }

        /// <summary>
        /// Grants each filled slot a one-off profit equal to its current rate times the warped
        /// time. For example, 3 per second over 3600 seconds adds 10800.
        /// </summary>
        public void TimeWarpIncome(long seconds)
        {
            DataSlotFarm slot = null;
            for (int i = 0; i < Items.Count; i++)
            {
                slot = (DataSlotFarm)Items[i];
                if (slot.IsFilled)
                {
                    slot.AddAdditionalProfit(slot.IncomePerSecond * seconds);
                }
            }
        }
        public void DailyDoubleIncome()
        {
            DataSlotFarm slot = null;
            for (int i = 0; i < Items.Count; i++)
            {
                slot = (DataSlotFarm)Items[i];
                if (slot.IsFilled)
                {
                    slot.AddAdditionalProfit(-1);
                }
            }
        }

        /// <summary>
        /// Normal collection credits the banked income at once and returns true. The Ads path
        /// returns whatever the price's Pay call reports, and gold is credited only when OnPay
        /// later receives true. Any other type returns false.
        /// </summary>
        public bool CollectIdleIncome(IPayer payer, IdleIncomeCollectType type)
        {
            switch (type)
            {
                case IdleIncomeCollectType.Normal:
                    GetIdleIncome(1);
                    return true;
                case IdleIncomeCollectType.Ads:
                    if (Reference.OffLineEarningAdsPrice.Pay(payer, OnPay))
                        return true;
                    break;
            }
            return false;
        }
        /// <summary>
        /// Callback for the ad payment: a successful payment pays the banked idle income at double
        /// rate.
        /// </summary>
        private void OnPay(bool result)
        {
            if (result)
            {
                GetIdleIncome(2);
            }
        }
        protected override ReferenceType ReferenceType
        {
            get { return ReferenceType.Slots; }
        }
        public ReferenceSlotsFarm Reference
        {
            get { return (ReferenceSlotsFarm)base.Reference; }
        }

        public string Description { get => ""; set  {} }

        /// <summary>
        /// Subscribes to UI messages after base initialization, so Reaction can clear the slots
        /// when a new season starts.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            StaticType.UI.AddSubscriber(this);
        }
        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataSlotFarm(dictionary);
        }
        protected override Data Create(IReference reference)
        {
            // The new slot's id is the current item count as text; with three items it would be
            // "3".
            return new DataSlotFarm(Items.Count.ToString(), reference);
        }
        protected override void Extract(Dictionary<string, object> fullData)
        {
            // Base data is read first, then the banked idle total. The key matches the one written
            // in Serialize, so the value survives a save and reload.
            base.Extract(fullData);
            IncomeIdle = fullData.Extract<double>("idleIncome");
        }
        /// <summary>
        /// Adds each slot's ready income to the existing bank instead of replacing it, sends a
        /// change notice, and returns the running total. For example, a bank of 100 with slots
        /// ready at 20 and 30 becomes 150.
        /// </summary>
        public double GetIdleIncome()
        {
            foreach (DataSlotFarm slot in this.Items)
                IncomeIdle += slot.GetReadyIncome();
            Send();
            return this.IncomeIdle;
        }
        /// <summary>
        /// Pays IncomeIdle times coeff into the "resources.gold" resource and empties the bank. A
        /// bank of 150 collected with coeff 2 adds 300 gold. An empty bank returns early, so no
        /// gold increment is made and no notice is sent.
        /// </summary>
        private double GetIdleIncome(long coeff)
        {
            if (IncomeIdle == 0)
                return 0;

            ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.gold").Increment(IncomeIdle * coeff);
            IncomeIdle = 0;
            Send();
            return IncomeIdle;
        }
        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> global = base.Serialize();
            global["idleIncome"] = IncomeIdle;
            return global;
        }

        /// <summary>
        /// Only NextSeason is handled; every other message is ignored.
        /// </summary>
        public void Reaction(Message message, params object[] parameters)
        {
            if (message == Message.NextSeason)
            {
                Clear();
            }
        }
        private void Clear()
        {
            for (int i = 0; i < Items.Count; i++)
                ((DataSlotFarm)Items[i]).Clear();
        }
    }

    /// <summary>
    /// Time-warp item for the farm. Both constructors subscribe it to the common profile, though
    /// its Reaction does nothing.
    /// </summary>
    public class DataTimeWarpFarm : DataTimeWarp, ISubscriber
    {
        public new ReferenceTimeWarp Reference { get { return base.Reference; } }

        public string Description { get => ""; set {} }

        public DataTimeWarpFarm(string id, IReference reference)
            : base(id, reference)
        {
            StaticType.ProfileCommon.AddSubscriber(this);
        }
        public DataTimeWarpFarm(Dictionary<string, object> data)
            : base(data)
        {
            StaticType.ProfileCommon.AddSubscriber(this);
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
        }
        public override Dictionary<string, object> Serialize()
        {
            return base.Serialize();
        }

        public void Reaction(Message message, params object[] parameters)
        {
        }
        /// <summary>
        /// Ignores price, payer and count. It reads the warp length from the reward, which must be
        /// a ReferenceRewardEarning or the cast throws, pushes that many seconds of income into the
        /// slot collection, then adds one to Count and reports success.
        /// </summary>
        public override bool Reward(IPrice price, IPayer payer, long count = 1)
        {
            ExtensionsBase.GetDatas<DataSlotsFarm>(ReferenceType.Slots).TimeWarpIncome(((ReferenceRewardEarning)Reference.Reward).Seconds);
            Count++;
            return true;
        }
    }

    /// <summary>
    /// Collection whose items are DataTimeWarpFarm. Create gives new items the current item count
    /// as their id, as the slot collection does.
    /// </summary>
    public class DataTimeWarpsFarm : DataCollection
    {
        protected override ReferenceType ReferenceType
        {
            get { return ReferenceType.TimeWarps; }
        }
        public ReferenceTimeWarps Reference
        {
            get { return (ReferenceTimeWarps)base.Reference; }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataTimeWarpFarm(dictionary);
        }
        protected override Data Create(IReference reference)
        {
            return new DataTimeWarpFarm(Items.Count.ToString(), reference);
        }
        protected override void Extract(Dictionary<string, object> fullData)
        {
            base.Extract(fullData);
        }
        public override Dictionary<string, object> Serialize()
        {
            return base.Serialize();
        }
    }

    /// <summary>
    /// Farm profile that owns one instance of each farm collection and wires them into the base
    /// profile's loading, saving and lookup.
    /// </summary>
    public class ProfileFarm : ProfileBase
    {
        private DataPlants plants = new DataPlants();
        private DataSlotsFarm slots = new DataSlotsFarm();
        private DataTimeBonuses timeBonuses = new DataTimeBonuses();
        private DataBonusesFarm bonuses = new DataBonusesFarm();
        private DataPurchases purchases = new DataPurchases();
        private DataActions actions = new DataActions();
        private DataTimeWarpsFarm timeWarps = new DataTimeWarpsFarm();
        private DataLootBoxesFarm lootBoxes = new DataLootBoxesFarm();
        private DataSilos silos = new DataSilos();
        private DataRewardsCounter daily = new DataRewardsCounter();
        private DataFarm farm = new DataFarm();
        private DataTutorials tutorials = new DataTutorials();
        private DataQuestsFarm quests = new DataQuestsFarm();
        /// <summary>
        /// Appends the farm collections to whatever the base profile already lists, in this fixed
        /// order.
        /// </summary>
        protected override List<DataCollection> GetCollections()
        {
            List<DataCollection> list = base.GetCollections();
            list.Add(plants);
            list.Add(slots);
            list.Add(timeBonuses);
            list.Add(actions);
            list.Add(timeWarps);
            list.Add(bonuses);
            list.Add(purchases);
            list.Add(lootBoxes);
            list.Add(silos);
            list.Add(farm);
            list.Add(daily);
            list.Add(tutorials);
            list.Add(quests);
            return list;
        }

        /// <summary>
        /// Each collection reads its section by key; the keys match those written in Serialize.
        /// Loaded is called only after every collection has been filled.
        /// </summary>
        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);

            plants.Load("plants", data);
            slots.Load("slots", data);
            timeBonuses.Load("timeBonuses", data);
            actions.Load("actions", data);
            timeWarps.Load("timeWarps", data);
            bonuses.Load("bonuses", data);
            purchases.Load("purchases", data);
            lootBoxes.Load("lootBoxes", data);
            silos.Load("silos", data);
            farm.Load("farm", data);
            daily.Load("daily", data);
            tutorials.Load("tutorials", data);
            quests.Load("quests", data);

            Loaded();
        }

        /// <summary>
        /// Maps a ReferenceType to the owned collection; PermatentBonuses returns the bonuses field
        /// and RewardsCounter returns daily. Because of `as T`, asking for the wrong T yields null
        /// rather than throwing. Unlisted types fall through to the base profile.
        /// </summary>
        public override T GetDatas<T>(CyreLor.ReferenceType type)
        {
            switch (type)
            {
                case ReferenceType.Plants:
                    return plants as T;
                case ReferenceType.Slots:
                    return slots as T;
                case ReferenceType.TimeBonuses:
                    return timeBonuses as T;
                case ReferenceType.Purchases:
                    return purchases as T;
                case ReferenceType.PermatentBonuses:
                    return bonuses as T;
                case ReferenceType.Actions:
                    return actions as T;
                case ReferenceType.TimeWarps:
                    return timeWarps as T;
                case ReferenceType.LootBox:
                    return lootBoxes as T;
                case ReferenceType.Silos:
                    return silos as T;
                case ReferenceType.Farm:
                    return farm as T;
                case ReferenceType.RewardsCounter:
                    return daily as T;
                case ReferenceType.Tutorials:
                    return tutorials as T;
                case ReferenceType.Quests:
                    return quests as T;
                default:
                    return base.GetDatas<T>(type);
            }
        }

        /// <summary>
        /// Writes every farm collection under the same key that Deserealize reads, on top of the
        /// base profile's dictionary.
        /// </summary>
        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> global = base.Serialize();
            global["timeBonuses"] = timeBonuses.Serialize();
            global["bonuses"] = bonuses.Serialize();
            global["purchases"] = purchases.Serialize();
            global["plants"] = plants.Serialize();
            global["slots"] = slots.Serialize();
            global["actions"] = actions.Serialize();
            global["timeWarps"] = timeWarps.Serialize();
            global["lootBoxes"] = lootBoxes.Serialize();
            global["silos"] = silos.Serialize();
            global["farm"] = farm.Serialize();
            global["daily"] = daily.Serialize();
            global["tutorials"] = tutorials.Serialize();
            global["quests"] = quests.Serialize();
            return global;
        }
        protected override void Loaded()
        {
            base.Loaded();
        }
    }
}
