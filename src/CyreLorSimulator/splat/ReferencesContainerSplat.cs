using UnityEngine;
namespace CyreLor
{
    public class ReferencesContainerSplat : ReferencesContainerBase
    {
        [SerializeField] private ReferenceLevels levels;
        [SerializeField] private ReferenceUnitsSplat units;
        [SerializeField] private ReferenceRewardsWeight levelObjects;

        
        public override T GetRefs<T>(ReferenceType type)
        {
            switch (type)
            {
                case ReferenceType.Scenes:
                    return levels as T;
                case ReferenceType.Units:
                    return units as T;
            }
            return base.GetRefs<T>(type);
        }
    }
}
