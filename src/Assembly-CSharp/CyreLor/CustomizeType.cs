/*
 * Character customization slots, from bags to vest; None is zero, meaning no slot.
 */
namespace CyreLor
{
    public enum CustomizeType
    {
        None,
        Bags,
        Body,
        Boots,
        Extra,
        Glasses,
        Gloves,
        Head,
        Helmet,
        Jacket,
        Legs,
        Neck,
        Pants,
        Vest
    }
}
