/*
 * Collection sources. None is 0 and is the default value.
 */
namespace CyreLor.UI
{
    public enum CollectionType
    {
        None,
        Datas,
        Refs
    }
}
