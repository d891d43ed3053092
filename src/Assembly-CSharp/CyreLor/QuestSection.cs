/*
 * Quest sections: achievements, or daily quests.
 */
namespace CyreLor
{
    public enum QuestSection
    {
        Achievements,
        Daily
    }
}
