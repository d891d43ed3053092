/*
 * Config entry holding one boolean default, saved under the "defaultValue" key beside the base
 * keys. Deserealize reads the key without a null check, so it expects a dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг логического типа.
    /// </summary>
    [Serializable]
    public class ReferenceBool: ReferenceBase
    {
        [SerializeField] private bool defaultValue = false;
        public bool DefaultValue => defaultValue;

        public ReferenceBool(Dictionary<string, object> dictionary) : base(dictionary) { }

        public override Dictionary<string, object> Serialize()
        {
            var result = base.Serialize();
            result["defaultValue"] = defaultValue;
            return result;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            defaultValue = dictionary.Extract<bool>("defaultValue");
        }
    }
}
