/*
 * Gives the splat game's reference assets for each type. Scenes, Units and Purchases return the
 * serialized levels, units and purchases references, and every other type is passed to the base
 * container. The as cast returns null when T does not match the stored asset.
 */
using UnityEngine;
namespace CyreLor
{
    public class ReferencesContainerSplat : ReferencesContainerBase
    {
        [SerializeField] private ReferenceLevels levels;
        [SerializeField] private ReferenceUnitsSplat units;
        [SerializeField] private ReferenceRewardsWeight levelObjects;
        [SerializeField] private ReferencePurchases purchases;

        
        public override T GetRefs<T>(ReferenceType type)
        {
            switch (type)
            {
                case ReferenceType.Scenes:
                    return levels as T;
                case ReferenceType.Units:
                    return units as T;
                case ReferenceType.Purchases:
                    return purchases as T;
            }
            return base.GetRefs<T>(type);
        }
    }
}
