/*
 * Snap axis. Horizontal is 0 and is the default value.
 */
namespace DORLERA.UI
{
    public enum SnapDirection
    {
        Horizontal,
        Vertical
    }
}
