/*
 * Battle outcomes: Victory, which is the zero default, or Defeat.
 */
namespace CyreLor
{
    public enum BattleResult
    {
        Victory,
        Defeat
    }
}
