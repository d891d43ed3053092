/*
 * Anything identified by an integer ID, exposed through a read-only property.
 */
namespace CyreLor
{
    public interface IEntity
    {
        int ID { get; }
    }
}
