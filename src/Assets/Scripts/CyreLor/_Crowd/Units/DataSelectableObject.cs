/*
 * Data item with a persisted current flag, stored under the "value" key; an item created from a
 * reference starts current when that reference is marked default.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// DataSelectableObject
    /// </summary>
    public class DataSelectableObject : Data
    {
        public ReferenceSelectableObject Reference { get { return (ReferenceSelectableObject)base.Reference; } }

        public bool IsCurrent { get; set; }

        public void SetCurrent(bool value)
        {
            // Returning early on an unchanged value means DataObjectsCrowd.SetCurrent, which
            // visits every item in a group, sends only for items whose flag flips.
            if (IsCurrent == value) return;
            IsCurrent = value;
            Send();
        }

        public DataSelectableObject(string id, IReference reference)
                : base(id, reference)
        {
            IsCurrent = Reference.IsDefault;
        }

        public DataSelectableObject(Dictionary<string, object> data)
                : base(data)
        {

        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            IsCurrent = data.Extract<bool>("value");
        }

        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dictionary = base.Serialize();
            dictionary["value"] = IsCurrent;
            return dictionary;
        }
    }
}
