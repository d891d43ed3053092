
/*
 * Extends IEntity with a single settable IsActive flag.
 */
namespace CyreLor.QUESTS
{
    public interface IQuest : IEntity
    {
        bool IsActive { get; set; }
    }
}
