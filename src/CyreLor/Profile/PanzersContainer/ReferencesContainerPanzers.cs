/*
 * Reference container adding scenes and ranks collections, picked by ReferenceType; every other
 * type is looked up by the base, and a mismatched T yields null.
 */
using UnityEngine;

namespace CyreLor
{
    public class ReferencesContainerPanzers : ReferencesContainerBase
    {
        [SerializeField]
        private ReferenceScenes scenes;

        [SerializeField]
        private ReferenceRanks ranks;

        public override T GetRefs<T>(ReferenceType type)
        {
            switch (type)
            {
                default:
                    return base.GetRefs<T>(type);
                case ReferenceType.Scenes:
                    return scenes as T;
                case ReferenceType.Ranks:
                    return ranks as T;
            }
        }
    }
}
