// Stand-in for DOTween's shortcuts on Transform (move, local move, scale, rotate, punch) and DOKill/DOComplete on
// a component: tweens whose target is the transform or component.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored in these move shortcuts, whereas in DOTween true rounds the tweened
        /// values to whole numbers.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            On(target, DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration));

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            On(target, DOTween.To(() => target.localPosition.x, v => target.localPosition = With(target.localPosition, 0, v), endValue, duration));

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            On(target, DOTween.To(() => target.localPosition.y, v => target.localPosition = With(target.localPosition, 1, v), endValue, duration));

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            On(target, DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration));

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            On(target, TweenManager.Add(DOTween.Rotation(() => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration, mode)));

        internal static Tweener On(object target, Tweener tween) => tween.SetTarget(target);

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
