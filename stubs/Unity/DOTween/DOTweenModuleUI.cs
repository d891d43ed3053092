// Stand-in for DOTween's UI module: fades and colors of Graphics (Image, Text, TMP text) and CanvasGroups, and
// anchored position and size of RectTransforms.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            ShortcutExtensions.On(target, DOTween.To(() => target.color.a, a => target.color = Alpha(target.color, a), endValue, duration));

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            ShortcutExtensions.On(target, DOTween.To(() => target.color, c => target.color = c, endValue, duration));

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            ShortcutExtensions.On(target, DOTween.To(() => target.alpha, a => target.alpha = a, endValue, duration));

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            ShortcutExtensions.On(target, DOTween.To(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration));

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            ShortcutExtensions.On(target, DOTween.To(() => target.anchoredPosition.x,
                x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration));

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            ShortcutExtensions.On(target, DOTween.To(() => target.anchoredPosition.y,
                y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration));

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            ShortcutExtensions.On(target, DOTween.To(() => target.sizeDelta, v => target.sizeDelta = v, endValue, duration));

        private static Color Alpha(Color c, float a)
        {
            c.a = a;
            return c;
        }
    }
}
