/*
 * Tracks whether a weapon is owned and whether it is in use, saved under "bought" and "used". Buy
 * succeeds only when the reference price is paid, which marks the weapon bought and calls Send.
 * SetUse changes the in-use flag and calls Send in the same way.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataWeapon : Data
    {
        public bool Bought { get; set; }
        public bool Used { get; set; }

        public void SetUse(bool value)
        {
            this.Used = value;
            this.Send();
        }

        /// <summary>
        /// Returns BuySelf's result unchanged. A failed payment leaves Bought as it was.
        /// </summary>
        public bool Buy(IPayer payer)
        {
            if (this.BuySelf(payer))
            {
                return true;
            }
            return false;
        }

        private bool BuySelf(IPayer payer)
        {
            if (this.Reference.Price.Pay(payer))
            {
                this.SetBought(true);
                return true;
            }
            return false;
        }

        private void OnPay(bool result)
        {
            this.SetBought(true);
        }

        private void SetBought(bool value)
        {
            this.Bought = value;
            this.Send();
        }

        #region REFERENCE
        public ReferenceWeapon Reference
        {
            get
            {
                return (ReferenceWeapon)base.Reference;
            }
        }
        #endregion

        #region CONSTRUCT
        public DataWeapon(string id, IReference reference) : base(id, reference)
        {
            // An entry built from a reference counts as already bought. Its in-use flag starts
            // from the reference's default state.
            this.Bought = true;
            this.Used = this.Reference.DefaultState;
        }

        public DataWeapon(Dictionary<string, object> data) : base(data)
        {
            this.Bought = data.Extract<bool>("bought");
            this.Used = data.Extract<bool>("used");
        }

        public override Dictionary<string, object> Serialize()
        {
            var serialize = base.Serialize();
            serialize["bought"] = this.Bought;
            serialize["used"] = this.Used;
            return serialize;
        }
        #endregion
    }
}
