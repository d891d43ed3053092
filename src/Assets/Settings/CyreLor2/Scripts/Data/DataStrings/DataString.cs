/*
 * Stores one string value per reference, saved and loaded under the "value" key, with Set pushing
 * changes out through Send.
 */
using System.Collections.Generic;

namespace CyreLor
{
    public class DataString : Data
    {
        public string Value { get; set; }

        public new ReferenceString Reference { get { return (ReferenceString)base.Reference; } }

        public void Set(string value)
        {
            Value = value;
            Send();
        }

        public DataString(string id, IReference reference) : base(id, reference)
        {
            Value = Reference.DefaultValue;
            // A default of exactly "Player" gets an underscore and the current time appended, so
            // each new record starts with a time-suffixed name.
            if (Value == "Player")
            {
                Value = Value + "_" + ExtensionMethods.CurrentTime();
            }

        }

        public DataString(Dictionary<string, object> data) : base(data)
        {
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            Value = data.Extract<string>("value");
        }

        public override Dictionary<string, object> Serialize()
        {
            var dict = base.Serialize();
            dict["value"] = Value;
            return dict;
        }
    }
}
