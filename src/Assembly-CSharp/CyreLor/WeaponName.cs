/*
 * Three weapon names. Pistol is 0 and is the default value.
 */
namespace CyreLor
{
    public enum WeaponName
    {
        Pistol,
        Rifle,
        Shotgun
    }
}
