// Stand-in for DOTween's settings chain (SetEase, SetDelay, SetLoops, SetId, SetTarget, SetUpdate, SetRelative,
// SetAutoKill, On* callbacks) and a Sequence's Append, Join, Insert, Prepend, intervals and callbacks.
namespace DG.Tweening
{
    /// <summary>
    /// Chainable settings that change a tween only when it is non-null and active, with delay and
    /// loops also only before startup; each returns the tween it got so calls can chain.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
                t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.active && !t.startupDone)
            {
                t.delay = System.Math.Max(0f, delay);
                t.delayComplete = t.delay <= 0f;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && t.active && !t.startupDone)
                t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t != null && t.active)
                t.target = target;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
                t.onStart = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
                t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
                t.onKill = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t) => s == null ? null : s.Add(t, s.duration);

        public static Sequence AppendInterval(this Sequence s, float interval) => s?.AddInterval(interval, false);
    }
}
