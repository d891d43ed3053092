/*
 * Adds a display name and a prefab name to the icon config, stored under the "name" and "prefab"
 * keys next to the keys the base classes write. Deserealize ignores a null dictionary; otherwise
 * it restores base fields first and then its own.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Базовый класс конфига.
    /// </summary>
    [System.Serializable]
    public abstract class Reference : ReferenceIcon
    {
        
        public string Prefab
        {
            get
            {
                return prefab;
            }
            set
            {
                prefab = value;
            }
        }
        public virtual string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Protected, so subclasses can read the field directly. ReferenceRank writes it through
        /// the Name property.
        /// </summary>
        [SerializeField] protected string name = "";
        [SerializeField] private string prefab = "";

        public override Dictionary<string, object> Serialize()
        {
            var result = base.Serialize();
            result["name"] = name;
            result["prefab"] = prefab;
            return result;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            if (dictionary == null) { return; }

            base.Deserealize(dictionary);
            name = dictionary.Extract<string>("name");
            prefab = dictionary.Extract<string>("prefab");
        }

        public Reference() { }
        public Reference(Dictionary<string, object> dictionary) : base(dictionary) { }
    }
}
