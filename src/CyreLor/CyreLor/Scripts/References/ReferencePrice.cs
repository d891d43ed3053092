/*
 * Defines serializable price and reward references and the collections that hold them, all built
 * from and written back to string-keyed dictionaries. Collections build items from dictionaries
 * through CreateItem, expose them as IReference lists and pay their items in list order. Universal
 * rewards look up the payer's data for their resource and hand themselves to it. Stats rewards
 * compute their amount from a stats dictionary that must be supplied through SetDictionary,
 * optionally after an ad price is paid. Ad prices depend on a time requirement and ad
 * availability, and weighted rewards are drawn at random in proportion to their weights.
 */
namespace CyreLor {
    using UnityEngine;
    using System.Collections.Generic;
    using System.Linq;

    [System.Serializable]
    public class ReferencePrices : ReferenceCollection {
        /// <summary>
        /// Mixed price and reward kinds live in one list; which concrete type each entry gets is
        /// decided by CreateItem from its "priceType" key.
        /// </summary>
        [SerializeField] private List<ReferencePrice> items = default;

        public override List<IReference> Items {
            get {
                // Creates the list on first access, so the getter never hands a null list to
                // Convert.
                if (items == null)
                    items = new List<ReferencePrice>();
                return items.Convert<ReferencePrice>();
            }
        }

        public void SetList(List<ReferencePrice> list) { items = list; }

        public override void Save(List<IReference> list) { items = list.Convert<ReferencePrice>(); }

        /// <summary>
        /// Pays each price in list order and stops at the first one that fails, returning false;
        /// nothing already paid is undone here. An empty list returns true.
        /// </summary>
        public bool Pay(IPayer payer) {
            foreach (ReferencePrice price in items) {
                if (!price.Pay(payer))
                    return false;
            }
            return true;
        }

        public override IReference CreateItem(Dictionary<string, object> dictionary) {
            // The "priceType" key selects the concrete class; "price.resources" and
            // "price.resource" both produce a resource price.
            string type = dictionary.Extract<string>("priceType");
            IReference result = null;

            switch (type) {
                case "price.resources":
                case "price.resource":   result = new ReferencePriceResource(dictionary);  break;
                case "price.ads":        result = new ReferencePriceAds(dictionary);        break;
                case "reward.slot":      result = new ReferenceRewardSlot(dictionary);      break;
                case "reward.spawn":     result = new ReferenceRewardSpawn(dictionary);     break;
                case "reward.resource":  result = new ReferenceRewardResource(dictionary);  break;
                case "reward.universal": result = new ReferenceRewardUniversal(dictionary); break;
            }

            // An unknown or missing type leaves result null, which is logged and returned to the
            // caller.
            if (result == null)
                Debug.LogErrorFormat("Try create price '{0}'! Result: {1}", type, result?.Id);

            return result;
        }
    }

    [System.Serializable]
    public class ReferenceRewardsUniversal : ReferenceCollection {
        [SerializeField] private List<ReferenceRewardUniversal> items = default;

        public override List<IReference> Items {
            get {
                if (items == null)
                    items = new List<ReferenceRewardUniversal>();
                return items.Convert<ReferenceRewardUniversal>();
            }
        }

        public void SetList(List<ReferenceRewardUniversal> list) { items = list; }

        public override void Save(List<IReference> list) { items = list.Convert<ReferenceRewardUniversal>(); }

        /// <summary>
        /// Same stop-at-first-failure rule as ReferencePrices.Pay: every reward must pay for the
        /// result to be true, and an empty list gives true.
        /// </summary>
        public bool Pay(IPayer payer) {
            foreach (ReferenceRewardUniversal price in items) {
                if (!price.Pay(payer))
                    return false;
            }
            return true;
        }

        public override IReference CreateItem(Dictionary<string, object> dictionary) {
            return new ReferenceRewardUniversal(dictionary);
        }

    }

    [System.Serializable]
    public class ReferenceRewardUniversal : ReferencePrice {
        /// <summary>
        /// Selects how GetAmount derives the amount; only Multiplication is handled here, and any
        /// other value falls back to the base amount.
        /// </summary>
        [SerializeField] private RRUType rewardType = default;

        public RRUType RewardType => rewardType;
        public override string PriceType => "reward.universal";
        /// <summary>
        /// Universal rewards have no precondition, so Check always passes.
        /// </summary>
        public override bool   Check(IPayer payer, long count = 1) { return true; }
        public override void   Do(IPayer payer, System.Action<bool> callback = null, long count = 1) {
            Debug.LogFormat("{0} Do {1} ({2} times)", Id, payer, count);
            Data data = default;
            // The reward is delegated to the payer's data entry for ResourceId inside the
            // collection for ResourceType. If the entry is missing, the error is logged and
            // nothing is granted.
            if (!payer.GetDatas<DataCollection>(ResourceType).Dictionary.TryGetValue(ResourceId, out data)) {
                Debug.LogErrorFormat("Resource ID: {0} was not found!", ResourceId);
                return;
            }
            data.Reward(this, payer, count);
        }

        public override double GetAmount(IPayer payer, long count = 1) {
            switch (rewardType) {
                case RRUType.Multiplication:
                Debug.LogFormat("AMOUNT {0} {1} {2}", ReferenceResource.Data.AmountValue, Amount, ReferenceResource.Data.AmountValue * (Amount - 1));
                // Returns the extra amount on top of the resource's current value. Example:
                // AmountValue 100 and Amount 3 give 100 × (3 − 1) = 200, and Amount 1 gives 0.
                return ReferenceResource.Data.AmountValue * (Amount - 1);
            }
            return base.GetAmount(payer, count);
        }


        /// <summary>
        /// Cloning round-trips through Serialize, so the copy holds whatever the serialized
        /// dictionary holds.
        /// </summary>
        public ReferenceRewardUniversal Clone() { return new ReferenceRewardUniversal(Serialize()); }
        public ReferenceRewardUniversal() { }
        public ReferenceRewardUniversal(Dictionary<string, object> dictionary) : base(dictionary) { }
        public override Dictionary<string, object> Serialize() {
            var dict = base.Serialize();
            // The enum is written as its value and read back as an int, then cast back, in
            // Deserealize.
            dict["rewardType"] = rewardType;
            return dict;
        }
        public override void Deserealize(Dictionary<string, object> dictionary) {
            base.Deserealize(dictionary);
            rewardType = (RRUType)dictionary.Extract<int>("rewardType");
        }
    }

    [System.Serializable]
    public class ParameterValue {
        public string Key => key;
        public double Value => value;

        [SerializeField] private string key = "";
        [SerializeField] private double value = default;

        public Dictionary<string, object> Serialize() {
            return new Dictionary<string, object> {
                ["key"] = key,
                ["value"] = value
            };
        }

        public void Deserealize(Dictionary<string, object> dict) {
            key = dict.Extract<string>("key");
            value = dict.Extract<double>("value");
        }

        public ParameterValue() { }
        public ParameterValue(Dictionary<string, object> dict) { Deserealize(dict); }
    }

    [System.Serializable]
    public class ReferenceRewardStats : ReferenceRewardUniversal {
        [SerializeField] private List<ParameterValue> additiveParameters = default;
        [SerializeField] private List<ParameterValue> multiplyParameters = default;
        [SerializeField] private ReferencePriceAds priceAds = default;

        /// <summary>
        /// Not marked for serialization and left out of Serialize, so it has to be supplied through
        /// SetDictionary before GetAmount can return anything but 0.
        /// </summary>
        private Dictionary<string, double> stats = null;

        public override string PriceType => "reward.stats";

        /// <summary>
        /// With ads, the outcome is reported asynchronously: the caller's callback gets the ad
        /// result first, then the reward is paid once if that result was true, and the return value
        /// is whatever the ad price's Pay returns. Without ads, the reward is paid at once and
        /// false is returned.
        /// </summary>
        public bool Get(IPayer payer, bool ads = false, System.Action<bool> callback = null) {
            if (ads) {
                return priceAds.Pay(payer, (result) => {
                    if (callback != null) {
                        callback.Invoke(result);
                    }
                    OnPayComplete(payer, result, 1);
                });
            }
            OnPayComplete(payer, true, 1);
            return false;
        }

        private void OnPayComplete(IPayer payer, bool result, int count) {
            if (result) {
                for (int i = 0; i < count; i++) {
                    Pay(payer);
                }
            }
        }

        public void SetDictionary(Dictionary<string, double> stats) {
            this.stats = stats;
        }

        /// <summary>
        /// The amount is the sum of stat × factor over the additive parameters, times 1 plus the
        /// sum of stat × factor over the multiply parameters, rounded. Keys missing from stats are
        /// skipped. Example: additive {str: 2}, multiply {luck: 0.1} and stats {str: 5, luck: 3}
        /// give 10 × 1.3 = 13.
        /// </summary>
        public override double GetAmount(IPayer payer, long count = 1) {
            if (stats == null) {
                Debug.LogError("Stats is null!!!");
                return 0;
            }
            double val = 0;
            foreach (var a in additiveParameters) {
                double aVal = 0;
                if (stats.TryGetValue(a.Key, out aVal)) {
                    val += aVal * a.Value;
                }
            }

            double mult = 1;
            foreach (var a in multiplyParameters) {
                double aKoeff = 0;
                if (stats.TryGetValue(a.Key, out aKoeff)) {
                    mult += aKoeff * a.Value;
                }
            }
            // Math.Round without a mode rounds halves to the nearest even number, so 2.5 becomes
            // 2.
            return System.Math.Round(val * mult);
        }


        public override Dictionary<string, object> Serialize() {
            var dict = base.Serialize();

            // Each parameter list is written as a list of per-entry dictionaries; Deserealize
            // expects exactly this shape.
            dict["priceAds"] = priceAds.Serialize();

            var additiveParameters = new List<object>();
            foreach (var a in this.additiveParameters) {
                additiveParameters.Add(a.Serialize());
            }
            dict["additiveParameters"] = additiveParameters;

            var multiplyParameters = new List<object>();
            foreach (var a in this.multiplyParameters) {
                multiplyParameters.Add(a.Serialize());
            }
            dict["multiplyParameters"] = multiplyParameters;

            return dict;
        }

        public override void Deserealize(Dictionary<string, object> dictionary) {
            base.Deserealize(dictionary);

            priceAds = new ReferencePriceAds(dictionary.Extract<Dictionary<string, object>>("priceAds"));

            var additiveParameters = dictionary.Extract<List<object>>("additiveParameters");
            this.additiveParameters = new List<ParameterValue>();
            foreach (var a in additiveParameters) {
                // Each list element must be a Dictionary<string, object>; any other element type
                // throws an InvalidCastException from this cast.
                this.additiveParameters.Add(new ParameterValue((Dictionary<string, object>)a));
            }

            var multiplyParameters = dictionary.Extract<List<object>>("multiplyParameters");
            this.multiplyParameters = new List<ParameterValue>();
            foreach (var a in multiplyParameters) {
                this.multiplyParameters.Add(new ParameterValue((Dictionary<string, object>)a));
            }

        }

        public ReferenceRewardStats() { }
        public ReferenceRewardStats(Dictionary<string, object> dictionary) : base(dictionary) { }
        public ReferenceRewardStats Clone() { return new ReferenceRewardStats(Serialize()); }
    }

    [System.Serializable]
    public class ReferenceRewardsStats : ReferenceCollection {
        [SerializeField] private List<ReferenceRewardStats> items = default;

        public override List<IReference> Items {
            get {
                if (items == null)
                    items = new List<ReferenceRewardStats>();
                return items.Convert<ReferenceRewardStats>();
            }
        }

        public void SetList(List<ReferenceRewardStats> list) { items = list; }

        public override void Save(List<IReference> list) { items = list.Convert<ReferenceRewardStats>(); }

        public override IReference CreateItem(Dictionary<string, object> dictionary) {
            return new ReferenceRewardStats(dictionary);
        }

    }

    [System.Serializable]
    public class ReferencePriceAds : ReferencePrice {
        [SerializeField] private string placementId = "";
        /// <summary>
        /// A translation key shown in place of a numeric amount, since this price costs an ad view
        /// and not a resource.
        /// </summary>
        [SerializeField] private string amountText = "label_free";
        [SerializeField] private RequirementTimeResource requirement = default;

        public override string PriceType => "price.ads";
        public string PlacementId => placementId;
        public RequirementTimeResource Requirement => requirement;

        public override string GetAmountString(IPayer payer) {
            return amountText.Translate();
        }
        /// <summary>
        /// Both conditions must hold: the time requirement must pass for the payer, and an ad must
        /// be available for the placement.
        /// </summary>
        public override bool Check(IPayer payer, long count = 1) {
            if (!requirement.Check(payer))
                return false;
            return StaticType.AdsManager.Instance<IADS>().AdAvailable(placementId);
        }

        public override void Do(IPayer payer, System.Action<bool> callback = null, long count = 1) {
            // The requirement is updated before the ad is shown. The ad's success is reported only
            // through callback, and base.Do is then called without the callback or count.
            requirement.Update(payer);
            StaticType.AdsManager.Instance<IADS>().ShowAds(placementId, callback);
            base.Do(payer);
        }

        /// <summary>
        /// Left empty, so paying with an ad skips whatever the base class does in Analitycs.
        /// </summary>
        protected override void Analitycs(IPayer payer) {
        }

        public override System.Collections.Generic.Dictionary<string, object> Serialize() { 
            var dict = base.Serialize();
            dict["requirement"] = requirement.Serialize();
            dict["placementId"] = placementId;
            dict["amountText"] = amountText;
            return dict;
        }
        public override void Deserealize(System.Collections.Generic.Dictionary<string, object> dictionary) { 
            base.Deserealize(dictionary);
            requirement = new RequirementTimeResource(dictionary.Extract<Dictionary<string, object>>("requirement"));
            placementId = dictionary.Extract<string>("placementId");
            amountText = dictionary.Extract<string>("amountText");
        }
        public ReferencePriceAds(Dictionary<string, object> dictionary) : base(dictionary) { }
        public ReferencePriceAds() { }
    }

    [System.Serializable]
    public class ReferenceRewardWeight : ReferenceRewardUniversal {
        /// <summary>
        /// Relative chance in GetOne; it defaults to 1, so entries are equally likely unless
        /// weights are set.
        /// </summary>
        [SerializeField] private long weight = 1;
        [SerializeField] private string text = "";
        public long Weight => weight;
        public override string GetAmountString(IPayer payer) { 
            // A non-empty text replaces the computed amount string with its translation.
            if (!text.IsNullOrEmpty())
                return text.Translate();
            return base.GetAmountString(payer); 
        }
        public ReferenceRewardWeight(Dictionary<string, object> dictionary) : base(dictionary) { }
        public ReferenceRewardWeight() { }
    }

    [System.Serializable]
    public class ReferenceRewardsWeight : ReferenceCollection {
        [SerializeField] private List<ReferenceRewardWeight> items = default;

        public override List<IReference> Items => items.Convert<ReferenceRewardWeight>();
        public IPrice[] Rewards {
            get {
                // The array of ReferenceRewardWeight is returned through array covariance as
                // IPrice[].
                var price = items.ToArray();
                return price;
            }
        }

        /// <summary>
        /// Picks one reward with probability proportional to its weight by subtracting each weight
        /// from a random value until it reaches zero or below. Example: weights 1 and 3 give total
        /// 4; a draw of 2.5 leaves 1.5 after the first item and −1.5 after the second, so the
        /// second is chosen.
        /// </summary>
        public ReferenceRewardWeight GetOne() {
            long total = 0;
            foreach (var r in items) {
                total += r.Weight;
            }
            // The long total converts to float, so the float overload of Range is used, and it can
            // return either end of the range. A draw of exactly 0 picks the first item.
            float val = UnityEngine.Random.Range(0, total);
            foreach (var r in items) {
                val -= r.Weight;
                if (val <= 0)
                    return r;
            }
            // Reached when the list is empty, since total is then 0 and the loop never runs.
            return null;
        }

        public override IReference CreateItem(Dictionary<string, object> dictionary) {
            return new ReferenceRewardWeight(dictionary);
        }

    }
}
