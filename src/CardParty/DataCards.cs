/*
 * Collection of DataCard items that builds cards from saved dictionaries or from references and
 * can pick one at random.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace CyreLor
{
    public class DataCards : DataCollection
    {
        public DataCard Random => (DataCard)Items.RandomElement();

        protected override ReferenceType ReferenceType => ReferenceType.Cards;

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataCard(dictionary);
        }

        /// <summary>
        /// The id is the current item count, so an empty collection gives its first card id "0".
        /// </summary>
        protected override Data Create(IReference reference) => new DataCard(Items.Count.ToString(), reference);
    }
}
