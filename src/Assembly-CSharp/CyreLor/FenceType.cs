/*
 * An enum with no named members; its default value is zero.
 */
namespace CyreLor
{
    public enum FenceType
    {
    }
}
