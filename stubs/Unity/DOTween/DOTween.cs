// Stand-in for DOTween's static entry point: DOTween.To over getters and setters, Sequence, Kill/Complete by target
// or id, the global time scale and default ease. Tweens run over the engine's frames (see TweenManager).
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static float timeScale = 1f;
        public static Ease defaultEaseType = Ease.OutQuad;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            TweenManager.Add(new ValueTweener<float>(getter, setter, endValue, duration, Lerp.Float, (a, b) => a + b));

        public static Tweener To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration) =>
            TweenManager.Add(new ValueTweener<double>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b));

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            TweenManager.Add(new ValueTweener<int>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t), (a, b) => a + b));

        public static Tweener To(DOGetter<uint> getter, DOSetter<uint> setter, uint endValue, float duration) =>
            TweenManager.Add(new ValueTweener<uint>(getter, setter, endValue, duration,
                (a, b, t) => (uint)Math.Max(0d, Math.Round(a + ((double)b - a) * t)), (a, b) => a + b));

        public static Tweener To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration) =>
            TweenManager.Add(new ValueTweener<long>(getter, setter, endValue, duration, (a, b, t) => (long)Math.Round(a + (b - a) * (double)t), (a, b) => a + b));

        // Writes the end text over the start text, character by character.
        public static Tweener To(DOGetter<string> getter, DOSetter<string> setter, string endValue, float duration) =>
            TweenManager.Add(new ValueTweener<string>(getter, setter, endValue ?? "", duration, Lerp.Text, (a, b) => a + b));

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) =>
            TweenManager.Add(new ValueTweener<Vector2>(getter, setter, endValue, duration, Lerp.Vector2, (a, b) => a + b));

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            TweenManager.Add(new ValueTweener<Vector3>(getter, setter, endValue, duration, Lerp.Vector3, (a, b) => a + b));

        public static Tweener To(DOGetter<Vector4> getter, DOSetter<Vector4> setter, Vector4 endValue, float duration) =>
            TweenManager.Add(new ValueTweener<Vector4>(getter, setter, endValue, duration, Lerp.Vector4,
                (a, b) => new Vector4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w)));

        // A rotation tween towards euler angles, the short way round.
        public static Tweener To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration) =>
            TweenManager.Add(Rotation(() => getter().eulerAngles, v => setter(Quaternion.Euler(v)), endValue, duration, RotateMode.Fast));

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            TweenManager.Add(new ValueTweener<Color>(getter, setter, endValue, duration, Lerp.Color,
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a)));

        public static Tweener To(DOGetter<Rect> getter, DOSetter<Rect> setter, Rect endValue, float duration) =>
            TweenManager.Add(new ValueTweener<Rect>(getter, setter, endValue, duration,
                (a, b, t) => new Rect(Lerp.Float(a.x, b.x, t), Lerp.Float(a.y, b.y, t), Lerp.Float(a.width, b.width, t), Lerp.Float(a.height, b.height, t)),
                (a, b) => new Rect(a.x + b.x, a.y + b.y, a.width + b.width, a.height + b.height)));

        public static Tweener To(DOGetter<RectOffset> getter, DOSetter<RectOffset> setter, RectOffset endValue, float duration) =>
            TweenManager.Add(new ValueTweener<RectOffset>(getter, setter, endValue, duration,
                (a, b, t) => new RectOffset(Lerp.Int(a.left, b.left, t), Lerp.Int(a.right, b.right, t), Lerp.Int(a.top, b.top, t), Lerp.Int(a.bottom, b.bottom, t)),
                (a, b) => new RectOffset(a.left + b.left, a.right + b.right, a.top + b.top, a.bottom + b.bottom)));

        // A virtual tween: a float from startValue to endValue handed to the setter.
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            var value = startValue;
            return To(() => value, v => setter(value = v), endValue, duration);
        }

        public static Sequence Sequence() => TweenManager.Add(new Sequence());

        public static int Kill(object targetOrId, bool complete = false) => TweenManager.Kill(targetOrId, complete);

        public static int KillAll(bool complete = false) => TweenManager.Kill(null, complete);

        public static int Complete(object targetOrId, bool withCallbacks = false) => TweenManager.Complete(targetOrId);

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false) =>
            TweenManager.Find(targetOrId).Exists(t => !alsoCheckIfIsPlaying || t.isPlaying && !t.isComplete);

        internal static Tweener Rotation(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, RotateMode mode)
        {
            var tween = new ValueTweener<Vector3>(getter, setter, endValue, duration, Lerp.Vector3, (a, b) => a + b);
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
                tween.isRelative = true;
            else if (mode == RotateMode.Fast)
                tween.resolveEnd = (start, end) => start + new Vector3(Lerp.ShortAngle(end.x - start.x), Lerp.ShortAngle(end.y - start.y), Lerp.ShortAngle(end.z - start.z));
            return tween;
        }
    }

    // Unclamped interpolation of the values tweens run over (eases such as OutBack overshoot).
    internal static class Lerp
    {
        public static float Float(float a, float b, float t) => a + (b - a) * t;

        public static int Int(int a, int b, float t) => (int)Math.Round(a + (b - a) * (double)t);

        public static Vector2 Vector2(Vector2 a, Vector2 b, float t) => new Vector2(Float(a.x, b.x, t), Float(a.y, b.y, t));

        public static Vector3 Vector3(Vector3 a, Vector3 b, float t) => new Vector3(Float(a.x, b.x, t), Float(a.y, b.y, t), Float(a.z, b.z, t));

        public static Vector4 Vector4(Vector4 a, Vector4 b, float t) =>
            new Vector4(Float(a.x, b.x, t), Float(a.y, b.y, t), Float(a.z, b.z, t), Float(a.w, b.w, t));

        public static Color Color(Color a, Color b, float t) => new Color(Float(a.r, b.r, t), Float(a.g, b.g, t), Float(a.b, b.b, t), Float(a.a, b.a, t));

        public static string Text(string a, string b, float t)
        {
            a = a ?? "";
            var shown = (int)Math.Round(b.Length * Math.Max(0f, Math.Min(1f, t)));
            return b.Substring(0, shown) + (a.Length > shown ? a.Substring(shown) : "");
        }

        // An angle difference brought into -180..180.
        public static float ShortAngle(float delta)
        {
            delta %= 360f;
            if (delta > 180f)
                delta -= 360f;
            else if (delta < -180f)
                delta += 360f;
            return delta;
        }
    }
}
