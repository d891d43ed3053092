/*
 * Holds Clamper values keyed by SettingName in two parallel lists, a form Unity can serialize,
 * where names[i] belongs to items[i]. Set replaces an existing entry or appends a new pair. The
 * dictionary form uses the enum name as the key and each Clamper's own dictionary as the value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Набор параметров (Clamper) по именам SettingName.
    /// </summary>
    [Serializable]
    public class Settings
    {
        /// <summary>
        /// Set is the only place that adds entries, and it adds to both lists together, so the
        /// indexes stay paired.
        /// </summary>
        [SerializeField] private List<SettingName> names = new List<SettingName>();
        [SerializeField] private List<Clamper> items = new List<Clamper>();

        public List<Clamper> Items => items;

        /// <summary>
        /// For a name that is not present, IndexOf returns -1 and the list indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Clamper this[SettingName name] => items[names.IndexOf(name)];

        public Settings() { }

        public Settings(Dictionary<string, object> dictionary)
        {
            Deserealize(dictionary);
        }

        /// <summary>
        /// Задать параметр: заменить или добавить.
        /// </summary>
        public void Set(SettingName name, Clamper value)
        {
            int index = names.IndexOf(name);
            if (index < 0)
            {
                names.Add(name);
                items.Add(value);
            }
            else
            {
                items[index] = value;
            }
        }

        public Dictionary<string, object> Serialize()
        {
            var result = new Dictionary<string, object>();
            for (int i = 0; i < names.Count; i++)
            {
                result[names[i].ToString()] = items[i].Serialize();
            }
            return result;
        }

        public void Deserealize(Dictionary<string, object> dictionary)
        {
            // A null dictionary leaves the current entries untouched.
            if (dictionary == null) { return; }

            names.Clear();
            items.Clear();
            foreach (var pair in dictionary)
            {
                // Enum.Parse throws on a key that is not a SettingName name, and the cast throws
                // if a value is not a nested dictionary.
                Set((SettingName)Enum.Parse(typeof(SettingName), pair.Key), new Clamper((Dictionary<string, object>)pair.Value));
            }
        }
    }
}
