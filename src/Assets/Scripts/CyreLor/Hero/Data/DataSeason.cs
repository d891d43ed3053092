/*
 * Stores the player state of one season: whether it is the selected one (Current) and whether it
 * has been obtained (Bought), saved under "current" and "bought". Available decides whether the
 * season can be used from the bought flag, the reference's default flag, an optional linked
 * purchase and a quest requirement. The linked DataPurchase is looked up lazily by the reference's
 * PurchaseId.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CyreLor
{
    using static ExtensionsBase;

    public class DataSeason : Data
    {

        public bool Current { get; private set; }
        public bool Bought { get; set; }

        /// <summary>
        /// Marks the season bought and sends the change before the base reward runs.
        /// </summary>
        public override bool Reward(IPrice price, IPayer payer, long count = 1)
        {
            Bought = true;
            Send();
            return base.Reward(price, payer);
        }

        /// <summary>
        /// With a purchase id, a season is available if the purchase count is above 0, or if a
        /// requirement id is set and its check passes; &amp;&amp; binds before ||. Without a
        /// purchase id, only the requirement check decides.
        /// </summary>
        public bool Available(IPayer payer)
        {
            if (Bought || Reference.IsDefault)
            {
                return true;
            }
            if (DataPurchase != null)
            {
                return (DataPurchase.Count > 0)
                    || !Reference.Requirement.Id.IsNullOrEmpty() && Reference.Requirement.Check(payer);
            }
            return Reference.Requirement.Check(payer);
        }

        private DataPurchase dataPurchase;
        /// <summary>
        /// Returns null when no purchase id is set. A found purchase is cached, while a missing one
        /// is looked up again on the next read.
        /// </summary>
        public DataPurchase DataPurchase {
            get {
                if (Reference.PurchaseId.IsNullOrEmpty())
                {
                    return null;
                }

                if (dataPurchase == null)
                {
                    dataPurchase = GetData<DataPurchase>(ReferenceType.Purchases, Reference.PurchaseId);
                }
                return dataPurchase;
            }
        }

        public new ReferenceSeason Reference => (ReferenceSeason)base.Reference;

        public void SetCurrent(bool value)
        {
            // Sends only on a real change, so repeated calls with the same value stay silent.
            if (Current == value)
            {
                return;
            }
            Current = value;
            Send();
        }

        public DataSeason(string id, IReference reference) : base(id, reference)
        {
            // Seasons created fresh from a default reference start selected and already owned.
            Current = Reference.IsDefault;
            Bought = Reference.IsDefault;
        }

        public DataSeason(Dictionary<string, object> data) : base(data)
        {
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            Current = Extract<bool>(data, "current");
            Bought = Extract<bool>(data, "bought");
        }

        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> data = base.Serialize();
            data["current"] = Current;
            data["bought"] = Bought;
            return data;
        }

        public string GetFullPrice()
        {
            // Looks the purchase up directly on each call. When it is missing, it logs an error
            // and returns an empty string.
            DataPurchase purchase = GetData<DataPurchase>(ReferenceType.Purchases, Reference.PurchaseId);
            if(purchase == null)
            {
                Debug.LogError("Failed to get price for "+Id);
                return "";
            }

            return purchase.FullPrice;
        }
    }
}
