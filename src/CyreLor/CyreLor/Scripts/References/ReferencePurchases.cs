/*
 * Typed collection of ReferencePurchase configs; Items and Save copy through Convert, and
 * CreateItem builds a purchase from a saved dictionary.
 */
namespace CyreLor {
    using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public class ReferencePurchases : ReferenceCollection {
        [SerializeField] private List<ReferencePurchase> items = default;

        public override List<IReference> Items => items.Convert<ReferencePurchase>();
        /// <summary>
        /// Hides the base ItemsSorted with a cast copy, so each read builds a new typed list in the
        /// base's order.
        /// </summary>
        public new List<ReferencePurchase> ItemsSorted => base.ItemsSorted.Convert<ReferencePurchase>();

        public override void Save(List<IReference> list) { items = list.Convert<ReferencePurchase>(); }
        public override IReference CreateItem(Dictionary<string, object> dictionary) {
            return new ReferencePurchase(dictionary);
        }
    }
}
