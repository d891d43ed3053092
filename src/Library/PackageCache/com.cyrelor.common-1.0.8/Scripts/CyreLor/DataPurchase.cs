/*
 * Keeps the per-player side of an in-app purchase: its completion count, store price text,
 * currency code and transaction ids. Buy passes only the reference id to the in-app listener.
 * Final, called with a transaction id, counts the completion, applies the reference's final
 * payout, restarts the periodic requirement and records the id. SetInfo fills the price fields
 * from a store item, and GetPeriodic pays recurring rewards when allowed. GetBonus contributes
 * setting values only while Count is positive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataPurchase : Data
    {
        public long Count { get; set; }
        public string ISO { get; set; }
        public string FullPrice { get; set; }

        public decimal LocalizedPrice { get; set; }

        public string Price { get; set; }

        public List<string> Transactions { get; set; }

        public void AddTransaction(string transactionId)
        {
            // Null or empty ids are ignored. The list is created on the first real id.
            if (transactionId.IsNullOrEmpty())
            {
                return;
            }
            if (this.Transactions == null)
            {
                this.Transactions = new List<string>();
            }
            this.Transactions.Add(transactionId);
        }

        public void Buy()
        {
            Debug.LogError("Buy Purchase: " + this.ReferenceId);
            ExtensionsBase.Instance<IInAppListener>(StaticType.InAppListener).BuyPurchase(this.ReferenceId);
        }

        public double SaleLeftTime(IPayer payer)
        {
            // Refreshes the sale requirement only when it has a resource and the absolute value of
            // its remaining time exceeds seven times its Seconds. For example, Seconds 60 and Left
            // -500 gives 500 > 420, so Update runs. Otherwise the existing Left is returned
            // unchanged.
            if (this.Reference.SaleRequirement.DataResource != null && Mathf.Abs((float)this.Reference.SaleRequirement.Left) > this.Reference.SaleRequirement.Seconds * 7)
            {
                this.Reference.SaleRequirement.Update(payer);
            }
            return this.Reference.SaleRequirement.Left;
        }

        public override float GetBonus(SettingName settingName)
        {
            // With Count at zero or below no bonus is given, for example after Return resets it to
            // 0.
            if (this.Count <= 0)
            {
                return 0;
            }
            return this.Reference.Settings[settingName].current;
        }

        public void Return(IPayer payer)
        {
            this.Count = 0;
            this.Reference.Return(payer);
            this.Send();
        }

        public void Final(IPayer payer, string transactionId)
        {
            Debug.LogErrorFormat("Purchase: {0} final!", ReferenceId);
            // Each completion adds one, so Count 0 becomes 1 and GetBonus starts returning the
            // setting value.
            this.Count++;
            this.Reference.Final(payer);
            this.Reference.PeriodicRequirement.Update(payer);
            this.AddTransaction(transactionId);
            this.Send();
        }

        #region REFERENCE
        public ReferencePurchase Reference
        {
            get
            {
                return (ReferencePurchase) base.Reference;
            }
        }
        #endregion
        #region OBTAIN
        public void SetInfo(IInAppItem item)
        {
            if (item == null)
            {
                return;
            }
            // In the editor the price text is the reference's base cost with "$" appended, for
            // example "4.99$". Elsewhere the store item's price string is used.
            this.Price = Application.isEditor ? this.Reference.BaseCost + "$" : item.Price;
            this.LocalizedPrice = item.LocalizedPrice;
            // Without a cost label FullPrice equals Price. Otherwise the translated label is used
            // as a format string, with the price as argument {0}.
            this.FullPrice = this.Reference.CostLabel.IsNullOrEmpty() ? this.Price : String.Format(this.Reference.CostLabel.Translate(), Application.isEditor ? this.Price : item.Price);
            this.ISO = item.ISO;
            this.Send();
        }

        public ReferenceRewardsUniversal GetPeriodic(IPayer payer)
        {
            // In the editor the periodic check is skipped, so rewards pay on every call.
            // Elsewhere, null is returned when the requirement is not met.
            if (Application.isEditor || this.Reference.PeriodicRequirement.Check(payer))
            {
                this.Reference.Rewards.Pay(payer);
                this.Reference.PeriodicRequirement.Update(payer);
                return this.Reference.Rewards;
            }
            return null;
        }
        #endregion
        #region CONSTRUCT
        public DataPurchase(string id, IReference reference) : base(id, reference)
        {
        }

        public DataPurchase(Dictionary<string, object> dictionary) : base(dictionary)
        {
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            this.Count = data.Extract<long>("count");
            this.ISO = data.Extract<string>("iso");
            this.FullPrice = data.Extract<string>("fullPrice");

            // Stored ids come back as objects and are converted to strings. When this key yields
            // null, Transactions keeps its previous value.
            var transactions = data.Extract<List<object>>("transactions");
            if (transactions != null)
            {
                this.Transactions = new List<string>();
                foreach (object transaction in transactions)
                {
                    this.Transactions.Add(transaction.ToString());
                }
            }
        }

        public override Dictionary<string, object> Serialize()
        {
            var serialize = base.Serialize();
            serialize["count"] = this.Count;
            serialize["iso"] = this.ISO;
            serialize["fullPrice"] = this.FullPrice;
            serialize["transactions"] = this.Transactions;
            return serialize;
        }
        #endregion
    }
}
