/*
 * Quest kinds, numbered None at 0 through Complex at 8.
 */
namespace CyreLor.QUESTS
{
    public enum QuestType
    {
        None,
        Move,
        Attack,
        Defence,
        Speech,
        Interact,
        Take,
        Survive,
        Complex
    }
}
