/*
 * Keys for saved values, from None at 0 through Version at 20.
 */
namespace CyreLor
{
    public enum SaveKey
    {
        None,
        Login,
        Unit,
        Weapon,
        Password,
        Battles,
        Victories,
        RememberPassword,
        Credits,
        Experience,
        ItemShop,
        Status,
        ItemOption,
        OptionValue,
        PrimaryWeapon,
        SecondaryWeapon,
        IsFirstLoading,
        Slots,
        Slot,
        Skin,
        /// <summary>
        /// Adding new members after Version leaves every existing numeric value unchanged.
        /// </summary>
        Version
    }
}
