/*
 * Hands out rewards from an ordered list one at a time. The current position is a long kept in
 * separate Longs data, found by the reference's counter id and read as an int. Get returns the
 * current reward and moves forward. GetAmount only previews it, and Reset goes back to the first
 * reward.
 */
using System.Collections.Generic;

namespace CyreLor
{
    public class DataRewardCounter : Data
    {
        /// <summary>
        /// Cached handle to the stored position; null until the first Counter get or set fetches
        /// it.
        /// </summary>
        private DataLong counter;
        public int Counter
        {
            get
            {
                if (counter == null)
                {
                    counter = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, this.Reference.DataCounterId);
                }
                return (int)counter.Value;
            }
            set
            {
                if (counter == null)
                {
                    counter = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, this.Reference.DataCounterId);
                }
                counter.Set(value);
            }
        }

        public DataRewardCounter(string id, IReference reference) : base(id, reference)
        {
        }

        public DataRewardCounter(Dictionary<string, object> data) : base(data)
        {
        }

        public override void Reset()
        {
            base.Reset();
            Counter = 0;
            Send();
        }

        /// <summary>
        /// Returns the reward at the current position, capped at the last item, then moves forward.
        /// With 3 items and Counter 2, it returns item 2 and Counter becomes 3. With AutoCycle it
        /// then wraps to 0; without it, Counter stays 3 and later calls keep returning item 2.
        /// Needs at least one item.
        /// </summary>
        public ReferenceRewardUniversal Get()
        {
            var price = (ReferenceRewardUniversal)this.Reference.Rewards.Items[System.Math.Min(Counter, this.Reference.Rewards.Items.Count - 1)];
            if (Counter < this.Reference.Rewards.Items.Count)
            {
                Counter++;
            }
            if (Counter >= this.Reference.Rewards.Items.Count && this.Reference.AutoCycle)
            {
                Counter = 0;
            }
            return price;
        }

        /// <summary>
        /// Sends first, then rewards with a count of 1 whatever count is passed.
        /// </summary>
        public override bool Reward(IPrice price, IPayer payer, long count = 1)
        {
            Send();
            return base.Reward(price, payer, 1);
        }

        /// <summary>
        /// Same capped lookup as Get, but Counter is left unchanged.
        /// </summary>
        public double GetAmount(IPayer payer)
        {
            var price = (ReferenceRewardUniversal)this.Reference.Rewards.Items[System.Math.Min(Counter, this.Reference.Rewards.Items.Count - 1)];
            return price.GetAmount(payer, 1);
        }

        public ReferenceRewardCounter Reference => (ReferenceRewardCounter)base.Reference;

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
        }

        public override Dictionary<string, object> Serialize()
        {
            return base.Serialize();
        }
    }
}
