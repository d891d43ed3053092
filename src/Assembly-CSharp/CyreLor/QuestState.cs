/*
 * Quest states, declared in order: started, active, completed, collected.
 */
namespace CyreLor
{
    public enum QuestState
    {
        Started,
        Active,
        Completed,
        Collected
    }
}
