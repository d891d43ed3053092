/*
 * Reference with a persisted default flag, written and read under the "isDefault" key;
 * DataSelectableObject uses it to decide whether a newly created item starts as current.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// ReferenceSelectableObject
    /// </summary>
    [Serializable]
    public class ReferenceSelectableObject : Reference
    {
        [SerializeField]
        bool isDefault;

        /// <summary>
        /// The setter writes the same field that Serialize saves, so a changed value is kept on the
        /// next save.
        /// </summary>
        public bool IsDefault
        {
            get
            {
                return isDefault;
            }
            set
            {
                isDefault = value;
            }
        }

        public override Dictionary<string, object> Serialize()
        {
            var dictionary = base.Serialize();
            dictionary["isDefault"] = IsDefault;
            return dictionary;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            IsDefault = dictionary.Extract<bool>("isDefault");
        }

        /// <summary>
        /// Lets the object be built without a dictionary, leaving isDefault false.
        /// </summary>
        public ReferenceSelectableObject()
        {
        }

        public ReferenceSelectableObject(Dictionary<string, object> dictionary)
                : base(dictionary)
        {
        }
    }
}
