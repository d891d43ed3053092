/*
 * Starts tweens on a transform through the service registered as StaticType.DOTween, which returns
 * a string id, and then adjusts that tween by id. Each modifier returns the same id, so calls
 * chain. A tween has to be started first, because the modifiers need its id.
 */
namespace CyreLor {
    using System;
    using UnityEngine;

    /// <summary>
    /// Цепочки твинов по строковому id через сервис StaticType.DOTween: transform.DOLocalMoveY(...).SetEase(...).SetDelay(...).
    /// </summary>
    public static class TweenIdExtensions {
        /// <summary>
        /// Resolved anew on every access; if no such service is registered, it is null and any call
        /// here throws NullReferenceException.
        /// </summary>
        private static ITweenAnimation DOTween { get => ExtensionsBase.Instance<ITweenAnimation>(StaticType.DOTween); }

        public static string DOLocalMoveX(this Transform target, float endValue, float duration) {
            return DOTween.DOLocalMoveX(target, endValue, duration);
        }

        public static string DOLocalMoveY(this Transform target, float endValue, float duration) {
            return DOTween.DOLocalMoveY(target, endValue, duration);
        }

        public static string DOScale(this Transform target, Vector3 endValue, float duration) {
            return DOTween.DOScale(target, endValue, duration);
        }

        public static string DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
            return DOTween.DORotate(target, endValue, duration, mode);
        }

        /// <summary>
        /// Returns the id it was given, so SetEase(...).SetDelay(...) applies both settings to the
        /// same tween.
        /// </summary>
        public static string SetEase(this string id, Ease ease) {
            DOTween.SetEase(id, ease);
            return id;
        }

        public static string SetDelay(this string id, float delay) {
            DOTween.SetDelay(id, delay);
            return id;
        }

        public static string SetTimeScale(this string id, float timeScale) {
            DOTween.SetTimeScale(id, timeScale);
            return id;
        }

        public static string OnComplete(this string id, Action action) {
            DOTween.OnComplete(id, action);
            return id;
        }
    }
}
