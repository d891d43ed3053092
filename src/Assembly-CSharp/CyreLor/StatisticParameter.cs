/*
 * Tracked statistics. None is -1, so the default value 0 is Damage, not None. Deaths ends the list
 * at 13.
 */
namespace CyreLor
{
    public enum StatisticParameter
    {
        None = -1,
        Damage,
        Time,
        Distance,
        Weapon,
        Shots,
        Hits,
        Frags,
        Accuracy,
        Credits,
        Experience,
        Battles,
        Victories,
        Respawns,
        Deaths
    }
}
