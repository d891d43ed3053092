/*
 * Weapon classes, with None at 0 and AssaultRifle through Melee numbered 1 to 10.
 */
namespace CyreLor
{
    public enum WeaponClass
    {
        None,
        AssaultRifle,
        MachineGun,
        Rifle,
        RocketLauncher,
        Shotgun,
        SniperRifle,
        Grenade,
        Turret,
        HandGun,
        Melee
    }
}
