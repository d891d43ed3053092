// Stand-in for DOTween's shortcuts on Transform (move, local move, scale, rotate, punch) and DOKill/DOComplete on
// a component: tweens whose target is the transform or component.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            On(target, DOTween.To(() => target.position, v => target.position = v, endValue, duration));

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            On(target, DOTween.To(() => target.position.x, v => target.position = With(target.position, 0, v), endValue, duration));

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            On(target, DOTween.To(() => target.position.y, v => target.position = With(target.position, 1, v), endValue, duration));

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            On(target, DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration));

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            On(target, DOTween.To(() => target.localPosition.x, v => target.localPosition = With(target.localPosition, 0, v), endValue, duration));

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            On(target, DOTween.To(() => target.localPosition.y, v => target.localPosition = With(target.localPosition, 1, v), endValue, duration));

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false) =>
            On(target, DOTween.To(() => target.localPosition.z, v => target.localPosition = With(target.localPosition, 2, v), endValue, duration));

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            On(target, DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration));

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration) =>
            On(target, DOTween.To(() => target.localScale.x, v => target.localScale = With(target.localScale, 0, v), endValue, duration));

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            On(target, DOTween.To(() => target.localScale.y, v => target.localScale = With(target.localScale, 1, v), endValue, duration));

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration) =>
            On(target, DOTween.To(() => target.localScale.z, v => target.localScale = With(target.localScale, 2, v), endValue, duration));

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            On(target, TweenManager.Add(DOTween.Rotation(() => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration, mode)));

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            On(target, TweenManager.Add(DOTween.Rotation(() => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), endValue, duration, mode)));

        // Shakes the scale by punch, vibrato times, dying out and ending at the start scale.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) =>
            On(target, Punch(() => target.localScale, v => target.localScale = v, punch, duration, vibrato).SetEase(Ease.OutQuad));

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false) =>
            On(target, Punch(() => target.localPosition, v => target.localPosition = v, punch, duration, vibrato).SetEase(Ease.OutQuad));

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) =>
            On(target, Punch(() => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), punch, duration, vibrato).SetEase(Ease.OutQuad));

        public static int DOKill(this Component target, bool complete = false) => TweenManager.Kill(target, complete);

        public static int DOComplete(this Component target, bool withCallbacks = false) => TweenManager.Complete(target);

        internal static Tweener On(object target, Tweener tween) => tween.SetTarget(target);

        private static Tweener Punch(Core.DOGetter<Vector3> getter, Core.DOSetter<Vector3> setter, Vector3 punch, float duration, int vibrato)
        {
            var cycles = System.Math.Max(1, vibrato);
            return TweenManager.Add(new ValueTweener<Vector3>(getter, setter, punch, duration,
                (start, p, t) => start + p * (Mathf.Sin(Mathf.PI * cycles * t) * (1f - t)), (a, b) => a));
        }

        private static Vector3 With(Vector3 v, int axis, float value)
        {
            if (axis == 0)
                v.x = value;
            else if (axis == 1)
                v.y = value;
            else
                v.z = value;
            return v;
        }
    }
}
