/*
 * Kinds of draggable objects; Unit is the single member and the default.
 */
namespace CyreLor
{
    public enum DraggableObjectType
    {
        Unit
    }
}
