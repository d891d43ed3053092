/*
 * Weapon types, numbered Melee 0 through Spawner 4.
 */
namespace CyreLor
{
    public enum WeaponType
    {
        Melee,
        Ray,
        Shell,
        Grenader,
        Spawner
    }
}
