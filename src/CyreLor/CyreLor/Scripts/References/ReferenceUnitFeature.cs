/*
 * Defines a feature reference that carries a unit-level requirement. Also defines a collection
 * that converts feature lists to and from IReference lists and builds features from dictionaries.
 */
namespace CyreLor {
    using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public class ReferenceFeature : Reference {
        /// <summary>
        /// Only exposed through Requirement; this class does not check it itself.
        /// </summary>
        [SerializeField] private RequirementUnitLevel requirement = default;

        public RequirementUnitLevel Requirement => requirement;

        public ReferenceFeature(Dictionary<string, object> dictionary) : base(dictionary) { }
        public ReferenceFeature() { }
    }

    [System.Serializable]
    public class ReferenceFeatures : ReferenceCollection {
        [SerializeField] private List<ReferenceFeature> items = default;

        public override List<IReference> Items => items.Convert<ReferenceFeature>();

        public override void Save(List<IReference> list) { items = list.Convert<ReferenceFeature>(); }
        public override IReference CreateItem(Dictionary<string, object> dictionary) {
            return new ReferenceFeature(dictionary);
        }
    }
}
