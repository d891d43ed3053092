/*
 * Config entry for one garage car: its purchase price and whether the player owns it from the
 * start. Serialization stores the price as a nested dictionary under "price", plus the "isDefault"
 * flag.
 */
namespace CyreLor.TRAFFIC
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Машина игрока в гараже.
    /// </summary>
    [Serializable]
    public class ReferenceUnitTraffic : Reference
    {
        [SerializeField]
        private ReferencePriceResource price;
        [SerializeField]
        private bool isDefault;

        public IPrice Price
        {
            get { return price; }
        }

        /// <summary>
        /// Машина есть у игрока с начала игры и выбрана.
        /// </summary>
        public bool IsDefault
        {
            get { return isDefault; }
        }

        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dictionary = base.Serialize();
            dictionary["price"] = price.Serialize();
            dictionary["isDefault"] = isDefault;
            return dictionary;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            // The price is rebuilt from its nested dictionary and given an id made from this car's
            // id; for example, car "car.3" gets the price id "car.3.price".
            price = new ReferencePriceResource(dictionary.Extract<Dictionary<string, object>>("price"));
            price.Id = Id + ".price";
            isDefault = dictionary.Extract<bool>("isDefault");
        }

        public ReferenceUnitTraffic(Dictionary<string, object> dictionary) : base(dictionary)
        {
        }
    }
}
