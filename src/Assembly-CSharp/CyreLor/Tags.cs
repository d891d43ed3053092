/*
 * Object tags; TagsExtensions.Name returns the member name as the tag string.
 */
namespace CyreLor
{
    public enum Tags
    {
        Cube,
        Field
    }
}
