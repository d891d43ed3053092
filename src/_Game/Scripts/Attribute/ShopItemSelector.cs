/*
 * Declares marker attributes with no members for tagging serialized fields, plus one attribute
 * that stores the ReferenceType chosen where it is applied.
 */
using UnityEngine;

namespace CyreLor.ATTRIBUTES
{
    public class ShopItemSelector: PropertyAttribute
    {

    }

    public class MapSelector : PropertyAttribute
    {

    }

    public class EffectSelector : PropertyAttribute
    {

    }


    public class ReferenceSelectorAttribute : PropertyAttribute
    {
        public readonly ReferenceType referenceType;

        public ReferenceSelectorAttribute(ReferenceType referenceType)
        {
            this.referenceType = referenceType;
        }
    }
}
