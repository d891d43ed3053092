/*
 * One upgrade grade of a tower, holding the resource price to pay for it. The price is stored as a
 * nested dictionary under the "price" key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    using static ExtensionsBase;

    [Serializable]
    public class ReferenceTowerGradeHero : Reference
    {
        [SerializeField] private ReferencePriceResource price;
        public IPrice Price => price;

        public override Dictionary<string, object> Serialize()
        {
            var serialize = base.Serialize();
            serialize["price"] = price.Serialize();
            return serialize;
        }
        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            // Builds a new price object from the nested dictionary each time, replacing any
            // existing one.
            price = new ReferencePriceResource(Extract<Dictionary<string, object>>(dictionary, "price"));
        }


        public ReferenceTowerGradeHero(Dictionary<string, object> dictionary) : base(dictionary)
        {
        }
    }

}
