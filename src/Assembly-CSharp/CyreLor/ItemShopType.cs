/*
 * Shop item categories; IEntitiesContainer.GetSelectedWeapon takes one to return the selected
 * entity.
 */
namespace CyreLor
{
    public enum ItemShopType
    {
        ItemBags,
        ItemConsumable,
        ItemGrenade,
        ItemHelmet,
        ItemPrimary,
        ItemSecondary,
        ItemTurret,
        ItemVest
    }
}
