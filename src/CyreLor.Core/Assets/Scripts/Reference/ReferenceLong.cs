/*
 * Config entry for a long value with a default, an upper limit and a description, saved beside the
 * base keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг длинного типа.
    /// </summary>
    [Serializable]
    public class ReferenceLong : ReferenceBase
    {
        [SerializeField] private string description = "";
        /// <summary>
        /// Only defaultValue goes through Serialize and Deserealize. maxValue and description keep
        /// whatever the inspector set.
        /// </summary>
        [SerializeField] private long maxValue = -1;
        [SerializeField] private long defaultValue = 0;
        public long MaxValue => maxValue;
        public string Description => description;
        public long DefaultValue => defaultValue;

        public ReferenceLong(Dictionary<string, object> dictionary) : base(dictionary) { }

        public override Dictionary<string, object> Serialize()
        {
            var result = base.Serialize();
            result["defaultValue"] = defaultValue;
            return result;
        }

        /// <summary>
        /// No null check here, so a dictionary is expected.
        /// </summary>
        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            defaultValue = dictionary.Extract<long>("defaultValue");
        }
    }
}
