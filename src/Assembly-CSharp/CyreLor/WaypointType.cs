/*
 * Waypoint kinds. None is 0, and Finish through Exit are 1 to 5.
 */
namespace CyreLor
{
    public enum WaypointType
    {
        None,
        Finish,
        Start,
        Stop,
        Cargo,
        Exit
    }
}
