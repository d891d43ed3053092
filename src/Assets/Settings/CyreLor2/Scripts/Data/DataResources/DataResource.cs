/*
 * Holds one numeric resource amount that can be incremented, set, spent against a price or granted
 * as a reward, and saved to or loaded from a dictionary under the key "value". Score collects
 * positive increments and is never left below Value after Increment, while Set leaves Score alone.
 * Each change calls Send so listeners see the new amount.
 */
using System.Collections.Generic;
using CyreLor;

namespace CyreLor
{
    [System.Serializable]
    public class DataResource : Data
    {
        public double Value { get; set; }

        public override double AmountValue { get { return Value; } }

        /// <summary>
        /// A negative delta spends: Value drops and Score is unchanged. E.g. Value 5, Score 8 with
        /// delta 3 gives Value 8, Score 11; delta -2 then gives Value 6, Score 11.
        /// </summary>
        public void Increment(double delta = 1)
        {
            Value += delta;
            if (delta > 0)
            {
                Score += delta;
            }
            if (Score < Value)
            {
                Score = Value;
            }
            Send();
        }

        public void Set(double value)
        {
            Value = value;
            Send();
        }

        public override bool Reward(IPrice price, IPayer payer, long count = 1)
        {
            Increment(price.GetAmount(payer));
            return true;
        }
        public new ReferenceResource Reference
        {
            get { return (ReferenceResource)base.Reference; }
        }

        public DataResource(string id, IReference reference) : base(id, reference)
        {
            // New records start at the reference's default value.
            Value = Reference.DefaultValue;
        }

        public DataResource(Dictionary<string, object> data) : base(data)
        {
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            Value = data.Extract<double>("value");
        }

        public override bool CheckPay(IPrice price, IPayer payer, long count = 1)
        {
            return Value >= price.GetAmount(payer, count);
        }

        public override long GetMaximumCount(IPrice price, IPayer payer)
        {
            // Counts up one purchase at a time while the balance still covers count+1 purchases,
            // so the result is the largest count CheckPay accepts. E.g. Value 10 at 3 per unit: 3,
            // 6 and 9 pass, 12 fails, giving 3.
            long count = 0;
            while (this.CheckPay(price, payer, count + 1))
            {
                count++;
            };
            return count;
        }

        public override bool Pay(IPrice price, IPayer payer, long count = 1)
        {
            // The base check must pass first; only then is the amount for count units subtracted
            // through Increment, whose negative delta leaves Score unchanged.
            if (!base.Pay(price, payer, count)) return false;
            Increment(-price.GetAmount(payer, count));
            return true;
        }

        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dict = base.Serialize();
            dict["value"] = Value;
            return dict;
        }
    }
}
