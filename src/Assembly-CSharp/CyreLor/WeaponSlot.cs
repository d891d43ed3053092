/*
 * Equipment slots: None is 0, Primary through Empty are 1 to 6, and Helmet through Pants are 7 to
 * 15.
 */
namespace CyreLor
{
    public enum WeaponSlot
    {
        None,
        Primary,
        Secondary,
        Consumable,
        Turret,
        Grenade,
        Empty,
        Helmet,
        Bags,
        Vest,
        Jacket,
        Gloves,
        Glasses,
        Neck,
        Boots,
        Pants
    }
}
