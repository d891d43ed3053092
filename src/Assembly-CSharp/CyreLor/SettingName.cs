/*
 * Names of tunable parameters, such as speed, mass, earnings and volume; ISummaryInfo.GetSummary
 * takes one to look up bonuses. HP and Hp are separate members with different values.
 */
namespace CyreLor
{
    public enum SettingName
    {
        Accelerate,
        AngularSpeed,
        AttackLength,
        Cage,
        Count,
        Discount,
        Duration,
        Earning,
        HP,
        Hp,
        LifeTime,
        Mass,
        MusicVolume,
        OfflineEarning,
        Reduction,
        Speed,
        Weight
    }
}
