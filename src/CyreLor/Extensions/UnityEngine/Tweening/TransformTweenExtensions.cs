namespace CyreLor {
    using System;
    using UnityEngine;

    /// <summary>
    /// Твины трансформа через сервис StaticType.TweenAnimation; колбэк вызывается в конце каждого цикла.
    /// </summary>
    public static class TransformTweenExtensions {
        // Нажатие кнопки: от обычного масштаба к чуть большему (как по умолчанию в TweenScale).
        private static readonly Vector3 clickScale = new Vector3(1.1f, 1.1f, 1.1f);
        private const float clickTime = 0.05f;

        public static void Tween(this Transform transform, Action onEndCallback, TweenParameter parameter, Vector3 start, Vector3 target, float time, float delay, TweenMode mode = TweenMode.OneWay, int cycles = 1) {
            ExtensionsBase.Instance<ITweenAnimation>(StaticType.TweenAnimation).Tween(transform, onEndCallback, parameter, start, target, time, delay, mode, cycles);
        }

        /// <summary>
        /// Анимация нажатия: масштаб 1 → 1.1 (и обратно в PingPong), затем onClickCB.
        /// </summary>
        public static void TweenScale(this Transform transform, Action onClickCB = null, TweenMode mode = TweenMode.PingPong, int cycles = 1) {
            transform.Tween(onClickCB, TweenParameter.Scale, Vector3.one, clickScale, clickTime, 0f, mode, cycles);
        }

        /// <summary>
        /// От текущего масштаба к равномерному scale.
        /// </summary>
        public static void TweenScale(this Transform transform, Action onEndCallback, float scale, float time, TweenMode mode, int cycles = 1) {
            transform.Tween(onEndCallback, TweenParameter.Scale, transform.localScale, Vector3.one * scale, time, 0f, mode, cycles);
        }

        public static void TweenScale(this Transform transform, Action onEndCallback, Vector3 start, Vector3 target, float time, TweenMode mode, int cycles = 1) {
            transform.Tween(onEndCallback, TweenParameter.Scale, start, target, time, 0f, mode, cycles);
        }

        /// <summary>
        /// Локальная позиция от start к target.
        /// </summary>
        public static void TweenPosition(this Transform transform, Action onEndCallback, Vector3 start, Vector3 target, float time, TweenMode mode = TweenMode.OneWay, int cycles = 1, float delay = 0f) {
            transform.Tween(onEndCallback, TweenParameter.Position, start, target, time, delay, mode, cycles);
        }

        /// <summary>
        /// Локальная позиция от текущей к target.
        /// </summary>
        public static void TweenPosition(this Transform transform, Action onEndCallback, Vector3 target, float time, TweenMode mode = TweenMode.OneWay, int cycles = 1, float delay = 0f) {
            transform.Tween(onEndCallback, TweenParameter.Position, transform.localPosition, target, time, delay, mode, cycles);
        }

        /// <summary>
        /// Останавливает твины трансформа (колбэки не вызываются). Без сервиса (он уже уничтожен) останавливать нечего.
        /// </summary>
        public static void StopAllTweens(this Transform transform) {
            ExtensionsBase.Instance<ITweenAnimation>(StaticType.TweenAnimation)?.Stop(transform);
        }
    }
}
