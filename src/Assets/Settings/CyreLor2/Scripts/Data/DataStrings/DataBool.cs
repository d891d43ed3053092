/*
 * Boolean data item: Value starts from its ReferenceBool's DefaultValue when built from config, or
 * from the saved "value" key when built from a dictionary.
 */
using System.Collections.Generic;

namespace CyreLor
{
    public class DataBool : Data
    {
        public bool Value { get; set; }

        /// <summary>
        /// The cast throws InvalidCastException if the stored reference is not a ReferenceBool.
        /// </summary>
        public new ReferenceBool Reference { get { return (ReferenceBool)base.Reference; } }

        public void Set(bool value)
        {
            Value = value;
            // Set notifies through Send; assigning Value directly changes the value without
            // notifying.
            Send();
        }

        public DataBool(string id, IReference reference) : base(id, reference)
        {
            Value = Reference.DefaultValue;
        }

        public DataBool(Dictionary<string, object> data) : base(data)
        {
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            // Reads the same "value" key that Serialize writes.
            Value = data.Extract<bool>("value");
        }

        public override Dictionary<string, object> Serialize()
        {
            var dict = base.Serialize();
            dict["value"] = Value;
            return dict;
        }
    }
}
