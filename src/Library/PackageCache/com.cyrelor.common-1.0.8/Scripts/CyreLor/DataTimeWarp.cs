/*
 * Counts how many time warps a player has obtained. Buy charges the reference price and, on
 * success, goes through Reward, which pays the reference's reward and raises Count by one. Calling
 * Reward directly grants a warp without charging. The count is saved under "count".
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataTimeWarp : Data
    {
        public long Count { get; set; }

        #region REFERENCE
        public ReferenceTimeWarp Reference
        {
            get
            {
                return (ReferenceTimeWarp)base.Reference;
            }
        }
        #endregion
        #region OBTAIN
        public virtual bool Buy(IPayer payer)
        {
            if (!this.Reference.Price.Pay(payer))
            {
                Debug.LogErrorFormat("Can't buy '{0}'", this.ReferenceId);
                return false;
            }
            return this.Reward(null, payer);
        }

        public override bool Reward(IPrice price, IPayer payer, long count = 1)
        {
            // Count rises and true is returned whatever this payment returns.
            this.Reference.Reward.Pay(payer);
            this.Count++;
            return true;
        }
        #endregion
        #region CONSTRUCT
        public DataTimeWarp(string id, IReference reference) : base(id, reference)
        {
        }

        public DataTimeWarp(Dictionary<string, object> data) : base(data)
        {
            this.Count = data.Extract<long>("count");
        }

        public override Dictionary<string, object> Serialize()
        {
            var serialize = base.Serialize();
            serialize["count"] = this.Count;
            return serialize;
        }
        #endregion
    }
}
