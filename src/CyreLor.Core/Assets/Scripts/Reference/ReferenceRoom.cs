/*
 * Room config that keeps only the keys of Reference and its bases (name, prefab, icon and the
 * ReferenceBase keys). Its Serialize and Deserealize overrides only call the base.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг зала.
    /// </summary>
    [Serializable]
    public class ReferenceRoom : Reference
    {        
        public ReferenceRoom(Dictionary<string, object> dictionary) : base(dictionary) { }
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
