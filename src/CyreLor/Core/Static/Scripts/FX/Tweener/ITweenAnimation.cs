/*
 * Tween service contract with two styles. Tween and Stop animate a Transform directly. The To and
 * DO methods each return a string id, and the other methods take that id to set ease, delay,
 * callbacks, sequencing, time scale or to kill the tween.
 */
namespace CyreLor {
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Сервис твинов: анимация трансформов (StaticType.TweenAnimation) и твины по строковому id (StaticType.DOTween).
    /// </summary>
    public interface ITweenAnimation {
        /// <summary>
        /// Animates the chosen parameter of transform from start to target over time after delay,
        /// with the given mode and cycle count, and calls onEndCallback at the end.
        /// </summary>
        void Tween(Transform transform, Action onEndCallback, TweenParameter parameter, Vector3 start, Vector3 target, float time, float delay, TweenMode mode, int cycles);

        void Stop(Transform transform);

        /// <summary>
        /// The returned string is the id that SetEase, SetDelay, OnStart, OnComplete, SetTimeScale
        /// and Kill expect.
        /// </summary>
        string To(CyreLorGetter<float> getter, Action<float> setter, float endValue, float duration);

        string To(CyreLorGetter<double> getter, Action<double> setter, double endValue, float duration);

        string To(CyreLorGetter<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration);

        string To(CyreLorGetter<Color> getter, Action<Color> setter, Color endValue, float duration);

        string DOLocalMove(Transform target, Vector3 endValue, float duration, bool snapping = false);

        string DOLocalMoveX(Transform target, float endValue, float duration, bool snapping = false);

        string DOLocalMoveY(Transform target, float endValue, float duration, bool snapping = false);

        string DOScale(Transform target, Vector3 endValue, float duration);

        string DORotate(Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast);

        /// <summary>
        /// Both arguments are optional: tweens defaults to null and loops to -1. The returned id is
        /// the sequenceID for AppendInterval.
        /// </summary>
        string CreateSequence(List<string> tweens = null, int loops = -1);

        void AppendInterval(string sequenceID, float time);

        void SetEase(string id, Ease ease);

        void SetDelay(string id, float delay);

        void OnComplete(string id, Action action);

        void OnStart(string id, Action action);

        void Kill(string id);

        /// <summary>
        /// Sets the global time scale, while SetTimeScale changes only the tween with the given id.
        /// </summary>
        void GlobalTimeScale(float val);

        void SetTimeScale(string id, float val);
    }
}
