/*
 * Holds per-player state for an action entry: a stored reward total that is saved and read back
 * under the "reward" key, plus a purchase flow. Buy first charges the reference's price, then pays
 * the reference's reward amount to the same payer. It returns true only when both payments
 * succeed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataAction : Data
    {

        public long RewardSummary { get; set; }

        #region REFERENCE
        public ReferenceAction Reference
        {
            get
            {
                return (ReferenceAction) base.Reference;
            }
        }

        public DataAction(string id, IReference reference) : base(id, reference)
        {

        }

        public DataAction(Dictionary<string, object> data) : base(data)
        {
            this.RewardSummary = data.Extract<long>("reward");
        }
        #endregion
        #region OBTAIN
        public bool Buy(IPayer payer)
        {
            if (!this.Reference.Price.Pay(payer))
            {
                return false;
            }
            // This step is reached only after the price was paid. The reward's Amount is cast to
            // long before it is passed to Pay.
            if (!this.Reference.Reward.Pay(payer, null, (long)this.Reference.Reward.Amount))
            {
                return false;
            }
            return true;
        }
        #endregion
        public override Dictionary<string, object> Serialize()
        {
            var serialize = base.Serialize();
            serialize["reward"] = this.RewardSummary;
            return serialize;
        }
    }
}
