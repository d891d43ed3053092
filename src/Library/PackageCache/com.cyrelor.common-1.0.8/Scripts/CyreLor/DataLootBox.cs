/*
 * Tracks one player's state for a loot box: how many ad-paid opens are available, and how many
 * times each price id has been used to buy it. GetCount tops up the ad count from the reference's
 * Requirement, capped at MaxADS, and BuySelf checks it before an ad purchase. A regular purchase
 * pays Price at once and records it. An ad purchase hands OnPay to AdsPrice.Pay; OnPay spends one
 * ad open and records the purchase only when the result is true. Each recorded purchase calls
 * Send, and Serialize/Deserealize store the tally under "boughts" and the count under "count".
 */
using System;
using System.Collections.Generic;

namespace CyreLor
{
    public class DataLootBox : Data
    {
        /// <summary>
        /// Set by every BuySelf call, including regular purchases, and read only by OnPay when an
        /// ad payment reports back.
        /// </summary>
        private Action<bool> callback;

        /// <summary>
        /// Adds only while below the cap, and only whole amounts of at least 1 from
        /// Requirement.Count; Update runs only when an amount is added. For example, count 2,
        /// MaxADS 3 and Count returning 2 gives 4, which is rounded and then clamped to 3.
        /// </summary>
        public double GetCount(IPayer payer)
        {
            if (this.CountADS < this.Reference.MaxADS)
            {
                var modulo = this.Reference.Requirement.Count(payer);
                if (modulo >= 1)
                {
                    this.CountADS += modulo;
                    this.Reference.Requirement.Update(payer);
                }
                this.CountADS = this.CountADS.Round();
                if (this.CountADS > this.Reference.MaxADS)
                {
                    this.CountADS = this.Reference.MaxADS;
                }
            }
            return this.CountADS;
        }

        public double CountADS { get; set; }

        public Dictionary<string, long> Boughts { get; set; }

        /// <summary>
        /// Returns BuySelf's result unchanged.
        /// </summary>
        public virtual bool Buy(IPayer payer, bool ads = false, Action<bool> callback = null)
        {
            if (this.BuySelf(payer, ads, callback))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// On the ad path, true only means AdsPrice.Pay accepted the request, and the count and
        /// tally change later in OnPay. On the regular path the purchase is recorded here and the
        /// callback is never invoked.
        /// </summary>
        protected bool BuySelf(IPayer payer, bool ads, Action<bool> callback)
        {
            this.callback = callback;
            if (ads)
            {
                if (this.GetCount(payer) < 1)
                {
                    return false;
                }
                if (this.Reference.AdsPrice.Pay(payer, this.OnPay))
                {
                    return true;
                }
            }
            else
            {
                if (this.Reference.Price.Pay(payer))
                {
                    this.AddBoughts(this.Reference.Price.Id);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The callback runs first, so it still sees CountADS and Boughts as they were before this
        /// purchase.
        /// </summary>
        private void OnPay(bool result)
        {
            if (this.callback != null)
            {
                this.callback(result);
            }
            if (result)
            {
                this.CountADS--;
                this.AddBoughts(this.Reference.AdsPrice.Id);
            }
        }

        /// <summary>
        /// Creates Boughts if it is null, because the property setter is public. A new price id
        /// starts at 1.
        /// </summary>
        private void AddBoughts(string priceId)
        {
            if (this.Boughts == null)
            {
                this.Boughts = new Dictionary<string, long>();
            }
            if (this.Boughts.ContainsKey(priceId))
            {
                this.Boughts[priceId]++;
            }
            else
            {
                this.Boughts.Add(priceId, 1);
            }
            this.Send();
        }

        public IPrice GetReward()
        {
            return this.Reference.Rewards.GetOne();
        }

        #region REFERENCE
        /// <summary>
        /// A hard cast, so a base reference that is not a ReferenceLootBox throws
        /// InvalidCastException.
        /// </summary>
        public ReferenceLootBox Reference
        {
            get
            {
                return (ReferenceLootBox)base.Reference;
            }
        }
        #endregion
        #region CONSTRUCT
        public DataLootBox(string id, IReference reference) : base(id, reference)
        {
            this.Boughts = new Dictionary<string, long>();
        }

        public DataLootBox(Dictionary<string, object> data) : base(data)
        {
        }

        /// <summary>
        /// Each value is unboxed as long, so a stored int or double throws InvalidCastException. A
        /// null "boughts" map leaves an empty dictionary.
        /// </summary>
        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            var boughts = data.Extract<Dictionary<string, object>>("boughts");
            this.Boughts = new Dictionary<string, long>();
            if (boughts != null)
            {
                foreach (var bought in boughts)
                {
                    this.Boughts[bought.Key] = (long)bought.Value;
                }
            }
            this.CountADS = data.Extract<double>("count");
        }

        public override Dictionary<string, object> Serialize()
        {
            var serialize = base.Serialize();
            // Stores the live dictionary, not a copy.
            serialize["boughts"] = this.Boughts;
            serialize["count"] = this.CountADS;
            return serialize;
        }
        #endregion
    }
}
