/*
 * Returns the cards field for Cards and the slots field for CardSlots, cast with `as`, so a
 * mismatched T gives null. Every other type goes to the base container.
 */
using UnityEngine;

namespace CyreLor
{
    public class ReferencesContainerCards : ReferencesContainerBase
    {
        [SerializeField] private ReferenceCards cards;
        [SerializeField] private ReferenceSlots slots; 

        public override T GetRefs<T>(ReferenceType type)
        {
            switch (type)
            {
                case ReferenceType.Cards:
                    return cards as T;
                case ReferenceType.CardSlots:
                    return slots as T;
                default:
                    return base.GetRefs<T>(type);
            }
        }
    }
}
