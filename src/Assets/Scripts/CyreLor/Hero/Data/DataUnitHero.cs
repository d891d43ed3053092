/*
 * Stores the player state of one hero unit: whether it is selected (Current) and whether it is
 * owned (Bought), saved under "current" and "bought". Ownership comes from a stored flag or from a
 * linked purchase whose count is above 0. The purchase is looked up lazily by the reference's
 * PurchaseId, and the lookup is skipped when that id is empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CyreLor
{
    using static ExtensionsBase;

    public class DataUnitHero : Data
    {

        public bool Current { get; private set; }
        private bool bought { get; set; } = false;

        private DataPurchase dataPurchase;

        public bool Bought
        {
            // The setter only changes the stored flag, so a bought purchase keeps the hero owned
            // even after Bought is set to false.
            get => bought || (DataPurchase != null && DataPurchase.Count > 0);
            set => bought = value;
        }

        /// <summary>
        /// Marks the hero bought and sends the change, then passes the count on to the base reward.
        /// </summary>
        public override bool Reward(IPrice price, IPayer payer, long count = 1)
        {
            bought = true;
            Send();
            return base.Reward(price, payer, count);
        }

        public bool Available(IPayer payer)
        {
            // No requirement is checked here: only ownership or the default flag make a hero
            // available.
            if (Bought || Reference.IsDefault)
            {
                return true;
            }
            return false;
        }

        public DataPurchase DataPurchase {
            get {
                // A found purchase is cached; a missing one is looked up again on the next read.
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
        public new ReferenceUnitHero Reference => (ReferenceUnitHero)base.Reference;

        public void SetCurrent(bool value)
        {
            if (Current == value)
            {
                return;
            }
            Current = value;
            Send();
        }

        public DataUnitHero(string id, IReference reference) : base(id, reference)
        {
            // A default hero starts selected and owned.
            Current = Reference.IsDefault;
            if (Current == true)
            {
                bought = true;
            }
        }

        public DataUnitHero(Dictionary<string, object> data) : base(data)
        {
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            Current = Extract<bool>(data, "current");
            bought = Extract<bool>(data, "bought");
        }

        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> data = base.Serialize();
            data["current"] = Current;
            // Writes the combined value. A hero owned through its purchase is therefore saved with
            // "bought" true, and Deserealize reads that back into the stored flag.
            data["bought"] = Bought;
            return data;
        }

        public string GetFullPrice()
        {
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
