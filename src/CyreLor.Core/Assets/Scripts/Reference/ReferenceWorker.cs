/*
 * Worker config that keeps only the keys of Reference and its bases. Its Serialize and Deserealize
 * overrides add nothing and only call the base, and it has just the dictionary constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг рабочего.
    /// Содержит константные значение.
    /// Изменяемые значения помещяются в данные.
    /// </summary>
    [Serializable]
    public class ReferenceWorker : Reference
    {
        public ReferenceWorker(Dictionary<string, object> dictionary) : base (dictionary) { }
        public override Dictionary<string, object> Serialize()
        {
            var result = base.Serialize();
            return result;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
        }
    }
}
