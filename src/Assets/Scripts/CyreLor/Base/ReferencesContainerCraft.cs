/*
 * Adds a cubes reference set in the Unity inspector and returns it for ReferenceType.Cubes; `as T`
 * gives null if T does not match its type.
 */
using UnityEngine;

namespace CyreLor
{
    public class ReferencesContainerCraft : ReferencesContainerBase
    {
        [SerializeField]
        private ReferenceCubes cubes;

        public override T GetRefs<T>(ReferenceType type)
        {
            if (type == ReferenceType.Cubes)
            {
                return cubes as T;
            }
            return base.GetRefs<T>(type);
        }
    }
}
