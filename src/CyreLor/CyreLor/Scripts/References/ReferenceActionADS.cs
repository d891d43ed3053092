/*
 * Holds an action reference whose price is an ad price. Also holds the collection type that stores
 * such actions, converts them and creates them from dictionaries.
 */
namespace CyreLor {
    using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public class ReferenceActionADS : ReferenceActionBase {
        [SerializeField] private ReferencePriceAds price = default;

        /// <summary>
        /// Exposes the Unity-serialized ad price. Serialize and Deserealize below only forward to
        /// the base, so this field is not written to or read from the dictionary.
        /// </summary>
        public override IPrice Price => price;

        public ReferenceActionADS(Dictionary<string, object> dictionary) : base(dictionary) { }

        public override Dictionary<string, object> Serialize() { return base.Serialize(); }
        public override void Deserealize(Dictionary<string, object> dictionary) { base.Deserealize(dictionary); }
    }

    [System.Serializable]
    public class ReferenceActionsADS : ReferenceCollection {
        [SerializeField] private List<ReferenceActionADS> items = default;

        public override List<IReference> Items {
            get {
                // Creates an empty list on first read, so Items never converts a null list.
                if (items == null)
                    items = new List<ReferenceActionADS>();
                return items.Convert<ReferenceActionADS>();
            }
        }

        public void SetList(List<ReferenceActionADS> list) { items = list; }

        public override void Save(List<IReference> list) { items = list.Convert<ReferenceActionADS>(); }
        public override IReference CreateItem(Dictionary<string, object> dictionary) {
            return new ReferenceActionADS(dictionary);
        }
    }
}
