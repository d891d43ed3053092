/*
 * Holds upgrade config entries, each carrying the base reference data plus one nested Settings
 * object. ReferenceUpgrades builds items from dictionaries and can replace its whole list through
 * Save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг улучшений.
    /// </summary>
    [Serializable]
    public class ReferenceUpgrades : ReferenceCollection
    {
        [SerializeField] private List<ReferenceUpgrade> items;
        public override List<IReference> Items => items.Convert<ReferenceUpgrade>();

        public override void Save(List<IReference> list) { items = list.Convert<ReferenceUpgrade>(); }

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceUpgrade(dictionary);
        }
    }

    [Serializable]
    public class ReferenceUpgrade : Reference
    {
        [SerializeField] private Settings settings;

        public ReferenceUpgrade(Dictionary<string, object> dictionary) : base(dictionary) { }

        public override Dictionary<string, object> Serialize()
        {
            var result = base.Serialize();
            // An empty Settings is created when none is set, so the output always has a settings
            // entry, and the field is assigned as a side effect.
            if (settings == null) { settings = new Settings(); }
            result["settings"] = settings.Serialize();
            return result;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            // A fresh Settings is filled from the nested dictionary rather than reusing the
            // previous one.
            settings = new Settings();
            settings.Deserealize(dictionary.Extract<Dictionary<string, object>>("settings"));
        }
    }
}
