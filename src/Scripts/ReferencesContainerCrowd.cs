/*
 * Resolves crowd-mode reference collections by ReferenceType. It keeps ten collections assigned in
 * the inspector and defers any other type to ReferencesContainerBase.
 */
using UnityEngine;

namespace CyreLor
{
    public class ReferencesContainerCrowd : ReferencesContainerBase
    {
        [SerializeField] private ReferenceUnitsCrowd units;
        [SerializeField] private ReferenceRanks ranks;
        [SerializeField] private ReferenceQuests quests;
        [SerializeField] private ReferenceRewardsPlaceContainer rewardsPlaceContainer;
        [SerializeField] private ReferenceRewardsStats rewards;
        [SerializeField] private ReferenceActionsADS advertisements;
        [SerializeField] private ReferenceRewardsCounter rewardsCounter;
        [SerializeField] private ReferenceTops tops;
        [SerializeField] private ReferenceEffectsCrowd effects;
        [SerializeField] private ReferencePurchases purchases;

        /// <summary>
        /// The as cast returns null when T does not match the stored type, so callers must request
        /// the exact collection type.
        /// </summary>
        public override T GetRefs<T>(ReferenceType type)
        {
            switch (type)
            {
                case ReferenceType.Units:
                    return units as T;
                case ReferenceType.Ranks:
                    return ranks as T;
                case ReferenceType.Quests:
                    return quests as T;
                // Some cases map to differently named fields: Rewards to the stats collection,
                // RewardsPlace to the place container and Actions to the advertisement actions.
                case ReferenceType.Rewards:
                    return rewards as T;
                case ReferenceType.RewardsPlace:
                    return rewardsPlaceContainer as T;
                case ReferenceType.RewardsCounter:
                    return rewardsCounter as T;
                case ReferenceType.Actions:
                    return advertisements as T;
                case ReferenceType.Tops:
                    return tops as T;
                case ReferenceType.Effects:
                    return effects as T;
                case ReferenceType.Purchases:
                    return purchases as T;
            }
            // Types with no case here, such as Plants, are looked up by the base container.
            return base.GetRefs<T>(type);
        }
    }
}
