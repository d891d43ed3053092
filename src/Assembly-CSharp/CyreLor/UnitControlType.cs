/*
 * Unit control kinds. None is 0, then Local, Remote and AI are 1 to 3.
 */
namespace CyreLor
{
    public enum UnitControlType
    {
        None,
        Local,
        Remote,
        AI
    }
}
