/*
 * Match rule sets. None is 0 and is the default value.
 */
namespace CyreLor
{
    public enum Rules
    {
        None,
        BattleRoyale,
        Deathmatch,
        TeamDeathmatch
    }
}
