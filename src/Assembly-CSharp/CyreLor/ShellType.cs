/*
 * Projectile kinds, with None at 0 and Missile through PhysicsGrenade at 1 to 4.
 */
namespace CyreLor
{
    public enum ShellType
    {
        None,
        Missile,
        Grenade,
        Bullet,
        PhysicsGrenade
    }
}
