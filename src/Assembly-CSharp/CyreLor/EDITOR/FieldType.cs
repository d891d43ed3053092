/*
 * Editor field kinds. None is 0, the value that any uninitialised field of this type holds.
 */
namespace CyreLor.EDITOR
{
    public enum FieldType
    {
        None,
        Requirement,
        Vector,
        Price,
        Sprite,
        Collection,
        Label,
        Grades,
        Prefab
    }
}
