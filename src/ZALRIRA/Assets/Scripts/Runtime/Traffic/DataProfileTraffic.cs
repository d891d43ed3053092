/*
 * Supplies the level and traffic-unit references. GetRefs returns levels for ReferenceType.Scenes
 * and units for ReferenceType.Units, and hands any other type to the base container.
 */
namespace CyreLor.TRAFFIC
{
    using UnityEngine;
    using UI;

    public class ReferencesContainerTraffic : ReferencesContainerBase
    {
        [SerializeField]
        private ReferenceLevels levels;
        [SerializeField]
        private ReferenceUnitsTraffic units;

        public override T GetRefs<T>(ReferenceType type)
        {
            switch (type)
            {
                case ReferenceType.Scenes:
                    {
                        // The as cast gives null when T does not match the type of the stored
                        // reference.
                        return levels as T;
                    }
                case ReferenceType.Units:
                    {
                        return units as T;
                    }
                default:
                    {
                        return base.GetRefs<T>(type);
                    }
            }
        }
    }
}
