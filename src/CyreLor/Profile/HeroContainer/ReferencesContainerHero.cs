/*
 * Adds the hero's reference collections to the base container and returns the one matching a
 * ReferenceType, deferring any other type to the base.
 */
using UnityEngine;

namespace CyreLor
{
    public class ReferencesContainerHero : ReferencesContainerBase
    {
        [SerializeField]
        private ReferenceUnitsHero units;

        [SerializeField]
        private ReferenceLootBoxes roulettes;

        [SerializeField]
        private ReferenceActionsADS advertisements;

        [SerializeField]
        private ReferenceSeasons seasons;

        [SerializeField]
        private ReferenceRewardsCounter counterRewards;

        [SerializeField]
        private ReferenceTowersHero towers;

        [SerializeField]
        private ReferencePurchases purchases;

        public override T GetRefs<T>(ReferenceType type)
        {
            switch (type)
            {
                // Unlisted types go to the base container; Actions maps to the ad references here,
                // and a field that is not a T comes back null from the as cast.
                default:
                    return base.GetRefs<T>(type);
                case ReferenceType.Units:
                    return units as T;
                case ReferenceType.LootBox:
                    return roulettes as T;
                case ReferenceType.Actions:
                    return advertisements as T;
                case ReferenceType.Seasons:
                    return seasons as T;
                case ReferenceType.RewardsCounter:
                    return counterRewards as T;
                case ReferenceType.Towers:
                    return towers as T;
                case ReferenceType.Purchases:
                    return purchases as T;
            }
        }
    }
}
