// Stand-in for DOTween's settings chain (SetEase, SetDelay, SetLoops, SetId, SetTarget, SetUpdate, SetRelative,
// SetAutoKill, On* callbacks) and a Sequence's Append, Join, Insert, Prepend, intervals and callbacks.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
                t.ease = ease;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (t != null && t.active)
            {
                t.ease = ease;
                t.easeOvershootOrAmplitude = overshoot;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (t != null && t.active)
            {
                t.ease = ease;
                t.easeOvershootOrAmplitude = amplitude;
                t.easePeriod = period;
            }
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

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && t.active && !t.startupDone)
                t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null && t.active)
                t.id = id;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t != null && t.active)
                t.target = target;
            return t;
        }

        // isIndependentUpdate: the tween runs on unscaled time.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null && t.active)
                t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t != null && t.active && !t.startupDone)
                t.isRelative = isRelative;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (t != null && t.active)
                t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
                t.onStart = action;
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
                t.onPlay = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
                t.onUpdate = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
                t.onStepComplete = action;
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

        public static Sequence Join(this Sequence s, Tween t) => s == null ? null : s.Add(t, s.LastAppendAt);

        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s == null ? null : s.Add(t, atPosition);

        public static Sequence Prepend(this Sequence s, Tween t) => s == null ? null : s.Add(t, 0f, true);

        public static Sequence AppendInterval(this Sequence s, float interval) => s?.AddInterval(interval, false);

        public static Sequence PrependInterval(this Sequence s, float interval) => s?.AddInterval(interval, true);

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s?.AddCallback(callback, s.duration);

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) => s?.AddCallback(callback, atPosition);
    }
}
