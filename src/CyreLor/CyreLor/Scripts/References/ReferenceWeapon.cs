/*
 * Describes a weapon config with a resource price and a starting-state flag, round-tripped through
 * a dictionary. Its Id, required by IWeaponEntity, comes from the base Reference, since no member
 * here declares one.
 */
namespace CyreLor {
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Конфиг оружия: цена и выбрано ли оно с самого начала.
    /// </summary>
    [System.Serializable]
    public class ReferenceWeapon : Reference, IWeaponEntity {
        [SerializeField] private ReferencePriceResource price        = default;
        [SerializeField] private bool                   defaultState = default;

        public ReferencePriceResource Price => price;
        public bool DefaultState => defaultState;

        public ReferenceWeapon(Dictionary<string, object> dictionary) : base(dictionary) { }
        public ReferenceWeapon() { }

        public override Dictionary<string, object> Serialize() {
            var dict = base.Serialize();
            // Price serializes itself, so it must be set before this call; defaultState is written
            // as a plain bool.
            dict["price"] = price.Serialize();
            dict["defaultState"] = defaultState;
            return dict;
        }

        public override void Deserealize(Dictionary<string, object> dictionary) {
            base.Deserealize(dictionary);
            price = new ReferencePriceResource(dictionary.Extract<Dictionary<string, object>>("price"));
            defaultState = dictionary.Extract<bool>("defaultState");
        }
    }
}
