/*
 * Defines ReferencePrice, the base of every price and reward, and its resource-based subclasses.
 * Pay checks, then reports analytics, then runs Do. The default Do looks up the payer's data for
 * ResourceType and ResourceId and lets that data charge the price, while reward subclasses
 * override Do or GetAmount to add instead. GetAmount applies an optional permanent-bonus discount
 * and rounding. Serialize writes priceType so the collection can rebuild the matching subclass.
 */
namespace CyreLor {
    using UnityEngine;
    using System.Collections.Generic;

    [System.Serializable]
    public abstract class ReferencePrice : ReferenceIcon, IPrice {
        [SerializeField] private ReferenceType resourceType      = ReferenceType.Resources;
        [SerializeField] private string        resourceId        = "";
        [SerializeField] private string        textLeft          = "";
        [SerializeField] private string        textRight         = "";
        [SerializeField] private Color         color             = new Color(1, 1, 1, 1);
        [SerializeField] private string        category          = "";

        /// <summary>
        /// amount is the configured price before any discount. round is the argument passed to
        /// Round in GetAmount.
        /// </summary>
        [SerializeField] private double amount = default;
        [SerializeField] protected int round   = 0;

        /// <summary>
        /// Uses the reference's own icon when set, otherwise the referenced resource's icon. When
        /// no resource is found, it falls back to the empty own icon.
        /// </summary>
        public override string Icon {
            get {
                if (!base.Icon.IsNullOrEmpty())
                    return base.Icon;
                if (ReferenceResource == null)
                    return base.Icon;
                return ReferenceResource.Icon;
            }
        }
        public override ReferenceType Type => ReferenceType.Prices;
        public virtual string TextRight {
            get { return textRight.Translate(); }
            set { textRight = value; }
        }
        public string TextLeft {
            get { return textLeft; }
            set { textLeft = value; }
        }
        public Color Color {
            get { return color; }
            set { color = value; }
        }
        public string Category {
            get { return category; }
            set { category = value; }
        }

        /// <summary>
        /// Looked up from ResourceType and ResourceId and cached. A null result is not cached, so
        /// the lookup repeats until it succeeds, and later changes to ResourceId do not replace a
        /// cached resource.
        /// </summary>
        public Reference ReferenceResource => referenceResource ?? (referenceResource = ExtensionsBase.GetRef<Reference>(ResourceType, ResourceId));
        private Reference referenceResource = default;

        public ReferenceType ResourceType {
            get { return resourceType; }
            set { resourceType = value; }
        }
        public string ResourceId {
            get { return resourceId; }
            set { resourceId = value; }
        }

        public double Amount {
            get { return amount; }
            set { amount = value; }
        }
        public abstract string PriceType { get; }

        public virtual string GetAmountString(IPayer payer) {
            return GetAmount(payer).ToFormatNumber();
        }

        public virtual void Return(IPayer payer) { }

        /// <summary>
        /// True means Check passed and Do was started. It does not report whether Do found the
        /// resource data. The callback is only forwarded to Do, which in this base class never
        /// calls it.
        /// </summary>
        public virtual bool Pay(IPayer payer, System.Action<bool> callback = null, long count = 1) {
            if (!Check(payer, count))
                return false;

            Analitycs(payer);
            Do(payer, callback, count);
            return true;
        }

        public virtual long GetMaximumCount(IPayer payer) => 0;

        /// <summary>
        /// Sends an event only for three resource ids, each mapped to its own event name, carrying
        /// category, item id and the discounted amount. Other ids send nothing. A mapped id with an
        /// empty category logs an error and sends nothing.
        /// </summary>
        protected virtual void Analitycs(IPayer payer) {
            var dict = new Dictionary<string, object>();
            string type = "";

            dict["category"] = category;
            dict["item_id"] = Id;
            dict["value"] = GetAmount(payer);

            switch (resourceId) {
                case "resources.gold": type = "soft_currency"; break;
                case "resources.gems": type = "hard_currency"; break;
                case "resources.premium": type = "upgrade_point_currency"; break;
            }

            if (!type.IsNullOrEmpty()) {
                if (category.IsNullOrEmpty()) {
                    Debug.LogError("PETER!!! Fix category! " + Id);
                    return;
                }
                StaticType.Analytics.Instance<IAnalytics>().SendEvent(type, dict);
            }
        }

        /// <summary>
        /// Looks up the payer's data in the ResourceType collection by ResourceId and passes it
        /// this price and count. A missing entry logs and returns.
        /// </summary>
        public virtual void Do(IPayer payer, System.Action<bool> callback = null, long count = 1) {
            Data data = default;
            if (!payer.GetDatas<DataCollection>(ResourceType).Dictionary.TryGetValue(ResourceId, out data)) {
                Debug.LogErrorFormat("Resource ID: {0} was not found!", ResourceId);
                return;
            }
            data.Pay(this, payer, count);
        }

        public virtual bool Check(IPayer payer, long count = 1) {
            return true;
        }

        /// <summary>
        /// Without a discountId, the amount is only rounded. Otherwise it is reduced by the bonus's
        /// current discount setting: amount 200 with a current value of 0.25 gives 200 * 0.75 = 150
        /// before rounding. count is not used here.
        /// </summary>
        public virtual double GetAmount(IPayer payer, long count = 1) {
            if (discountId.IsNullOrEmpty())
                return amount.Round(round);
            return (amount * (1f - Discount.CurrentGrade.Settings[SettingName.Discount].current)).Round(round);
        }

        public override System.Collections.Generic.Dictionary<string, object> Serialize() {
            var dict = base.Serialize();
            // resourceType is stored as a long and read back through an int cast. priceType is
            // written for ReferencePrices.CreateItem and is not read back.
            dict["resourceType"] = (long)resourceType;
            dict["resourceId"] = resourceId;
            dict["amount"] = amount;
            dict["priceType"] = PriceType;
            dict["category"] = Category;
            dict["discountId"] = discountId;
            return dict;
        }

        public override void Deserealize(System.Collections.Generic.Dictionary<string, object> dictionary) {
            base.Deserealize(dictionary);
            resourceType = (ReferenceType)(int)dictionary.Extract<long>("resourceType");
            resourceId   =                   dictionary.Extract<string>("resourceId");
            amount       =                    dictionary.Extract<double>("amount");
            Category = dictionary.Extract<string>("category");
            discountId = dictionary.Extract<string>("discountId");
        }

        public ReferencePrice() { }
        public ReferencePrice(Dictionary<string, object> dictionary) : base(dictionary) { }

        public override string GetIcon(string type, string quality = "") {
            return ReferenceResource.GetIcon(type, quality);
        }

        [SerializeField] private string discountId = "";
        public string DiscountId {
            get { return discountId; }
            set { discountId = value; }
        }
        private DataPermanentBonus discount = default;
        /// <summary>
        /// The bonus is looked up by discountId on first use and cached, so changing DiscountId has
        /// no effect once a bonus was found.
        /// </summary>
        private DataPermanentBonus Discount => discount ?? (discount = ExtensionsBase.GetData<DataPermanentBonus>(ReferenceType.PermatentBonuses, discountId));
        [SerializeField] private int level = default;
        public virtual int Level => level;
    }

    /// <summary>
    /// A price charged from a resource. Check also asks the payer's data whether it can cover this
    /// price.
    /// </summary>
    [System.Serializable]
    public class ReferencePriceResource : ReferencePrice {
        public override string PriceType => "price.resource";
        public override bool Check(IPayer payer, long count = 1) {
            if (!base.Check(payer, count))
                return false;

            Data data = default;
            // A missing data entry makes the price fail Check rather than throw.
            if (!payer.GetDatas<DataCollection>(ResourceType).Dictionary.TryGetValue(ResourceId, out data)) {
                Debug.LogErrorFormat("Resource ID: {0} was not found!", ResourceId);
                return false;
            }
            return data.CheckPay(this, payer);
        }


        public ReferencePriceResource(Dictionary<string, object> dictionary) : base(dictionary) { }
        /// <summary>
        /// For units, shows the unit data's Amount over the price amount, for example 3/5 when the
        /// merge data holds 3 and the price needs 5. Without a referenced unit, only the price
        /// amount is shown.
        /// </summary>
        public override string GetAmountString(IPayer payer) {
            switch (ResourceType) {
                case ReferenceType.Units:
                    if (ReferenceResource != null)
                        return ((DataUnitMerge)ReferenceResource.Data).Amount + "/" + GetAmount(payer);
                    return GetAmount(payer).ToString();
                default:
                    return base.GetAmountString(payer);
            }
        }

        public ReferencePriceResource Clone() { return new ReferencePriceResource(Serialize()); }
        public ReferencePriceResource() { }
    }

    /// <summary>
    /// A resource reward worth a fixed span of earnings. seconds defaults to 4 * 3600 = 14400.
    /// </summary>
    [System.Serializable]
    public class ReferenceRewardEarning : ReferenceRewardResource {
        [SerializeField] private long seconds = 4 * 3600;
        [SerializeField] private ReferenceType referenceType = ReferenceType.Slots;

        public long Seconds => seconds;
        public ReferenceType ReferenceType => referenceType;

        /// <summary>
        /// Multiplies the payer's earning rate for referenceType by seconds. For example, 2.5 per
        /// second gives 2.5 * 14400 = 36000.
        /// </summary>
        public override double GetAmount(IPayer payer, long count = 1) {
            return payer.GetDatas<DataCollection>(referenceType).EarningPerSecond * seconds;
        }

        public ReferenceRewardEarning() { }
        public ReferenceRewardEarning(Dictionary<string, object> dictionary) : base(dictionary) { }

        public override System.Collections.Generic.Dictionary<string, object> Serialize() {
            var dict = base.Serialize();
            dict["seconds"] = seconds;
            return dict;
        }

        public override void Deserealize(System.Collections.Generic.Dictionary<string, object> dictionary) {
            base.Deserealize(dictionary);
            seconds = dictionary.Extract<long>("seconds");
        }

    }

    /// <summary>
    /// A reward that adds GetAmount(payer) directly to a DataResource instead of going through the
    /// data's Pay.
    /// </summary>
    [System.Serializable]
    public class ReferenceRewardResource : ReferencePrice {
        public override string PriceType => "reward.resource";

        public ReferenceRewardResource Clone() { return new ReferenceRewardResource(Serialize()); }
        public ReferenceRewardResource(Dictionary<string, object> dictionary) : base(dictionary) { }
        public ReferenceRewardResource() { }

        public override void Do(IPayer payer, System.Action<bool> callback = null, long count = 1) {
            // An empty ResourceId returns without logging. Missing collections or items log an
            // error and return.
            if (ResourceId.IsNullOrEmpty())
                return;

            DataResources datas = payer.GetDatas<DataResources>(ResourceType);
            if (datas == null) {
                Debug.LogError("Data Resources is NULL: " + ResourceType);
                return;
            }
            var res = datas.GetItem<DataResource>(ResourceId);
            if (res == null) {
                Debug.LogError("Data Resources is NULL: " + ResourceType + "=>" + ResourceId);
                return;
            }

            // Adds the amount once using the default count, whatever count was passed, and does
            // not call the callback.
            res.Increment(GetAmount(payer));
        }
    }
}
