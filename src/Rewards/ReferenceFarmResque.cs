/*
 * Reference record with a boolean level flag and a nested resource price. Serialize places the
 * price's own dictionary under "price". Deserealize builds a new price object from that nested
 * dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    [Serializable]
    public class ReferenceFarmResque : Reference
    {
        [SerializeField] private bool level;
        [SerializeField] private ReferencePriceResource price;

        public bool Level { get => level; }
        public ReferencePriceResource Price { get => price;}

        public ReferenceFarmResque(Dictionary<string, object> dictionary) : base(dictionary)
        {
        }

        public override Dictionary<string, object> Serialize()
        {
            var dictionary = base.Serialize();
            // Calls price.Serialize with no null check, so price must be set before this runs.
            dictionary["price"] = price.Serialize();
            dictionary["level"] = level;
            return dictionary;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            price = new ReferencePriceResource(dictionary.Extract<Dictionary<string, object>>("price"));
            level = dictionary.Extract<bool>("level");
        }
    }
}
