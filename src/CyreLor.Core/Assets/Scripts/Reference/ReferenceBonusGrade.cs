/*
 * Config of one grade of a permanent bonus: its level number, description, resource price and
 * bonus values as Settings. Serialize adds these fields to the base dictionary, and Deserealize
 * reads them back from the same keys. The level travels under the key "grade".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг уровня постоянного бонуса: номер уровня, цена перехода на него и значения бонуса.
    /// </summary>
    [Serializable]
    public class ReferenceBonusGrade : Reference
    {
        [SerializeField] private long level = 0;
        [SerializeField] private string description = "";
        [SerializeField] private ReferencePriceResource price;
        [SerializeField] private Settings settings;

        public long Level => level;
        public string Description => description;
        public ReferencePriceResource Price => price;
        public Settings Settings => settings;

        public ReferenceBonusGrade() { }
        public ReferenceBonusGrade(Dictionary<string, object> dictionary) : base(dictionary) { }

        public override Dictionary<string, object> Serialize()
        {
            var result = base.Serialize();
            result["grade"] = level;
            result["description"] = description;
            // price and settings must be set before Serialize, because it calls Serialize on both.
            result["price"] = price.Serialize();
            result["settings"] = settings.Serialize();
            return result;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            // Reads the key "grade", the same key Serialize writes the level to.
            level = dictionary.Extract<long>("grade");
            description = dictionary.Extract<string>("description");
            // The price and the settings are built anew from their nested dictionaries.
            price = new ReferencePriceResource(dictionary.Extract<Dictionary<string, object>>("price"));
            settings = new Settings(dictionary.Extract<Dictionary<string, object>>("settings"));
        }
    }
}
