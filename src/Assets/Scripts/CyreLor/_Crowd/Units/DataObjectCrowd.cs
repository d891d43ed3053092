/*
 * State of one buyable crowd object: whether it is shown, whether it is bought, and whether a
 * payer may use it. Buying it or receiving it as a reward marks it bought and makes it the current
 * choice in its group through the collection of its reference type, then notifies with Send.
 * Availability combines the bought flag, a linked purchase record and the reference's requirement.
 */
using System;
using System.Collections.Generic;

namespace CyreLor
{
    /// <summary>
    /// DataObjectCrowd
    /// </summary>
    public class DataObjectCrowd : DataSelectableObject
    {
        DataPurchase dataPurchase;

        public ReferenceObjectCrowd Reference { get { return (ReferenceObjectCrowd)base.Reference; } }

        public bool Show { get; set; }
        public bool Bought { get; set; }

        public void SetShow(bool value)
        {
            Show = value;
            Send();
        }

        public override bool Reward(IPrice price, IPayer payer, long count)
        {
            Bought = true;
            Reference.Type.GetDatas<DataObjectsCrowd>().SetCurrent(this);
            Send();
            // The given count is not passed on; base.Reward receives 1.
            return base.Reward(price, payer, 1);
        }

        public bool Buy(IPayer payer)
        {
            // Pays the reference price once with no callback; when payment fails nothing is
            // changed.
            if (Reference.Price.Pay(payer, null, 1))
            {
                Bought = true;
                Reference.Type.GetDatas<DataObjectsCrowd>().SetCurrent(this);
                Send();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks in order: bought, then an owned purchase (Count above zero), then the
        /// requirement. With no requirement, a price that can be paid gives false so the object
        /// must be bought, no purchase id gives true as it is free, and a purchase with zero count
        /// gives false.
        /// </summary>
        public virtual bool Available(IPayer payer)
        {
            if (Bought) return true;

            if (DataPurchase != null && DataPurchase.Count > 0)
            {
                return true;
            }

            if (Reference.Requirement.IsNull)
            {
                if (Reference.CanBuy) return false;
                else if(DataPurchase == null) return true;
                return false;
            }

            return Reference.Requirement.Check(payer);
        }

        public DataObjectCrowd(string id, IReference reference)
                : base(id, reference)
        {
        }

        public DataObjectCrowd(Dictionary<string, object> data)
                : base(data)
        {
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            Show = data.Extract<bool>("show");
            Bought = data.Extract<bool>("bought");
        }

        public override Dictionary<string, object> Serialize()
        {
            var dictionary = base.Serialize();
            dictionary["show"] = Show;
            dictionary["bought"] = Bought;
            return dictionary;
        }

        /// <summary>
        /// Null whenever PurchaseId is empty; otherwise the purchase data is looked up once and
        /// cached.
        /// </summary>
        public DataPurchase DataPurchase
        {
            get
            {
                if (Reference.PurchaseId.IsNullOrEmpty())
                {
                    return null;
                }
                if (dataPurchase == null)
                {
                    dataPurchase = ReferenceType.Purchases.GetData<DataPurchase>(Reference.PurchaseId);
                }
                return dataPurchase;
            }
        }
    }
}
