// Stand-in for DOTween's control methods on a tween: Kill, Complete, Pause, Play, Restart, Rewind, Goto, and what
// a tween reports (Duration, Elapsed, IsActive, IsPlaying, IsComplete, CompletedLoops).
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) => t?.Kill(complete);

        public static void Complete(this Tween t) => t?.Complete();

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active)
                t.isPlaying = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active)
                t.isPlaying = true;
            return t;
        }

        public static void TogglePause(this Tween t)
        {
            if (t != null && t.active)
                t.isPlaying = !t.isPlaying;
        }

        public static void Restart(this Tween t, bool includeDelay = true) => t?.Restart(includeDelay);

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.sequenceParent != null)
                return;
            t.Restart(includeDelay);
            t.isPlaying = false;
        }

        // Sends the tween to the given time (delay excluded, loops included); forward moves call the callbacks.
        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (t == null || !t.active || t.sequenceParent != null)
                return;
            t.delayComplete = true;
            t.isPlaying = andPlay;
            if (to < t.Elapsed)
                t.JumpTo(to);
            else
                t.GotoElapsed(System.Math.Min(to, t.FullDuration));
        }

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active)
                return 0f;
            return includeLoops ? t.FullDuration : t.duration;
        }

        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active)
                return 0f;
            return includeLoops ? t.Elapsed : t.isComplete ? t.duration : t.position;
        }

        public static float Delay(this Tween t) => t != null && t.active ? t.delay : 0f;

        public static int Loops(this Tween t) => t != null && t.active ? t.loops : 0;

        public static int CompletedLoops(this Tween t) => t == null || !t.active ? 0 : t.isComplete ? t.loops : t.completedLoops;

        public static bool IsActive(this Tween t) => t != null && t.active;

        public static bool IsPlaying(this Tween t) => t != null && t.active && t.isPlaying && !t.isComplete;

        public static bool IsComplete(this Tween t) => t != null && t.active && t.isComplete;
    }
}
