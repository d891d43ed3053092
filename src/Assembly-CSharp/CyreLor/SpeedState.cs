/*
 * Speed steps ordered Idle 0, Walk 1, Run 2, Sprint 3.
 */
namespace CyreLor
{
    public enum SpeedState
    {
        Idle,
        Walk,
        Run,
        Sprint
    }
}
