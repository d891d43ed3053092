/*
 * Match phases, declared in order: waiting for start, game, result.
 */
namespace CyreLor
{
    public enum GamePhase
    {
        WaitingForStart,
        Game,
        Result
    }
}
