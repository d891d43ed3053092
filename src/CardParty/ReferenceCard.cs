/*
 * Adds a suit and a card value to the base reference record. Serialize writes them as "suit" and
 * "value" into the dictionary the base class builds. Deserealize reads the base keys first and
 * then these two.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace CyreLor
{
    [Serializable]
    public class ReferenceCard : Reference
    {
        [SerializeField] private int suit;
        /// <summary>
        /// Stays 1 until the inspector or Deserealize sets it.
        /// </summary>
        [SerializeField] private int cardValue = 1;

        public int Suit 
        { 
            get => suit;
            private set => suit = value; 
        }

        public int CardValue { get => cardValue; }

        public override Dictionary<string, object> Serialize()
        {
            var dictionary = base.Serialize();
            dictionary["suit"] = suit;
            dictionary["value"] = cardValue;
            return dictionary;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            suit = dictionary.Extract<int>("suit");
            cardValue = dictionary.Extract<int>("value");
        }

        public ReferenceCard(Dictionary<string, object> dictionary) : base(dictionary)
        {
        }
    }
}
