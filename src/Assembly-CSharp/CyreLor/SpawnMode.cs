/*
 * Two spawn modes. SamePosition is 0 and is the default value.
 */
namespace CyreLor
{
    public enum SpawnMode
    {
        SamePosition,
        SpawnPoint
    }
}
