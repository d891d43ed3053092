/*
 * Network event kinds passed to INetEventsDispatcher.RaiseEventAll with their parameters.
 */
namespace CyreLor
{
    public enum NetEvent
    {
        PrepareToStartBattle,
        StartBattle,
        PlayerDead
    }
}
