/*
 * Maps three reference types to the level, farm and advertisement reference assets set in the
 * inspector, and passes every other type to the base container.
 */
using UnityEngine;

namespace CyreLor.ROADRESQUE
{
    public class ReferencesContainerRoadResque : ReferencesContainerBase
    {
        [SerializeField] private ReferenceFarmResque farm;
        [SerializeField] private ReferenceActionsADS advertisements;
        [SerializeField] private ReferenceLevels levels;

        public override T GetRefs<T>(ReferenceType type)
        {
            switch (type)
            {
                case ReferenceType.Actions:
                    // A mismatched T makes the as cast return null instead of falling back to the
                    // base lookup.
                    return advertisements as T;
                case ReferenceType.FarmRescue:
                    return farm as T;
                case ReferenceType.Scenes:
                    return levels as T;
                default:
                    break;
            }
            return base.GetRefs<T>(type);
        }
    }
}
