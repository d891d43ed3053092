// Stand-in for DOTween's control methods on a tween: Kill, Complete, Pause, Play, Restart, Rewind, Goto, and what
// a tween reports (Duration, Elapsed, IsActive, IsPlaying, IsComplete, CompletedLoops).
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) => t?.Kill(complete);
    }
}
