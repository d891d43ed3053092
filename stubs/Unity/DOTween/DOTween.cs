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

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) =>
            TweenManager.Add(new ValueTweener<Vector2>(getter, setter, endValue, duration, Lerp.Vector2, (a, b) => a + b));

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            TweenManager.Add(new ValueTweener<Vector3>(getter, setter, endValue, duration, Lerp.Vector3, (a, b) => a + b));

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            TweenManager.Add(new ValueTweener<Color>(getter, setter, endValue, duration, Lerp.Color,
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a)));

        public static Sequence Sequence() => TweenManager.Add(new Sequence());

        internal static Tweener Rotation(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, RotateMode mode)
        {
            var tween = new ValueTweener<Vector3>(getter, setter, endValue, duration, Lerp.Vector3, (a, b) => a + b);
            // Both add modes become a relative tween over Euler angles here, whereas in DOTween
            // WorldAxisAdd and LocalAxisAdd turn the object about the world axes or its own axes.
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

        public static Vector2 Vector2(Vector2 a, Vector2 b, float t) => new Vector2(Float(a.x, b.x, t), Float(a.y, b.y, t));

        public static Vector3 Vector3(Vector3 a, Vector3 b, float t) => new Vector3(Float(a.x, b.x, t), Float(a.y, b.y, t), Float(a.z, b.z, t));

        public static Color Color(Color a, Color b, float t) => new Color(Float(a.r, b.r, t), Float(a.g, b.g, t), Float(a.b, b.b, t), Float(a.a, b.a, t));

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
