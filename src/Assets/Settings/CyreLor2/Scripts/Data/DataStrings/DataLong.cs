/*
 * Long data item: it starts from its ReferenceLong's DefaultValue or from a saved "value", and it
 * changes through Set or Increment, which both notify through Send.
 */
using System.Collections.Generic;

namespace CyreLor
{
    public class DataLong : Data
    {
        public long Value { get; set; }

        public new ReferenceLong Reference { get { return (ReferenceLong)base.Reference; } }

        public void Set(long value)
        {
            Value = value;
            // Set notifies through Send; assigning Value directly changes the value without
            // notifying.
            Send();
        }

        public void Increment(long delta)
        {
            // Goes through Set, so it also notifies; for example, Value 5 with Increment(-2)
            // becomes 3.
            Set(Value + delta);
        }

        /// <summary>Значение текстом.</summary>
        public string GetText()
        {
            // No grouping separators are added, so 1500 prints as "1500".
            return Value.ToString();
        }

        public DataLong(string id, IReference reference) : base(id, reference)
        {
            Value = Reference.DefaultValue;
        }

        public DataLong(Dictionary<string, object> data) : base(data)
        {
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            // Reads the same "value" key that Serialize writes.
            Value = data.Extract<long>("value");
        }

        public override Dictionary<string, object> Serialize()
        {
            var dict = base.Serialize();
            dict["value"] = Value;
            return dict;
        }
    }
}
