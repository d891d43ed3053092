/*
 * Tweens a transform's local scale, local position or Euler rotation frame by frame in coroutines
 * run by this component. Tween picks the coroutine for the requested parameter and stores it in a
 * dictionary keyed by transform. Stop uses that entry to halt the tween, and OnEnd removes the
 * entry when the tween finishes. Each cycle waits the delay, then interpolates linearly from start
 * to target over the given time. In Yoyo mode it then runs a nested one-way tween back before
 * counting the cycle.
 */
namespace CyreLor {
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class TweenAnimation : TweenAnimationBase {
        #region implemented abstract members of StaticBehaviour
        public override StaticType StaticType { get => StaticType.TweenAnimation; }
        #endregion
        public override void Tween(Transform transform, System.Action onEndCallback, TweenParameter parameter, Vector3 start, Vector3 target, float time, float delay, TweenMode mode, int cycles) {
            // Parameters other than Scale, Position and Rotate start nothing.
            if (parameter == TweenParameter.Scale || parameter == TweenParameter.Position || parameter == TweenParameter.Rotate) {
                // A count of 0 runs once. Because the loops run until cycles equals zero, a
                // negative count never gets there and the tween repeats until Stop is called.
                if (cycles == 0) {
                    cycles = 1;
                }
                System.Collections.IEnumerator coroutine;
                switch (parameter) {
                    case TweenParameter.Scale:
                        coroutine = TweenScaleCoroutine(transform, start, target, time, delay, mode, cycles, OnEnd, onEndCallback);
                        break;
                    case TweenParameter.Rotate:
                        coroutine = TweenRotateCoroutine(transform, start, target, time, delay, mode, cycles, OnEnd, onEndCallback);
                        break;
                    default:
                        coroutine = TweenPositionCoroutine(transform, start, target, time, delay, mode, cycles, OnEnd, onEndCallback);
                        break;
                }
                // One entry per transform: a later tween on the same transform replaces the entry,
                // so Stop halts only the most recent one.
                coroutines[transform] = StartCoroutine(coroutine);
            }
        }

        void OnEnd(Transform transform) {
            coroutines.Remove(transform);
        }

        private IEnumerator TweenRotateCoroutine(Transform transform, Vector3 startValue, Vector3 target, float timer, float delay, TweenMode mode, int cycles, System.Action<Transform> onEnd, System.Action onEndCallback) {
            // The name is cached because a destroyed transform compares equal to null and can no
            // longer report it in the error log.
            string name = transform.name;
            while (cycles != 0) {
                float del = delay;
                // The delay is counted down by frame time and applies again at the start of every
                // cycle.
                while (del > 0) {
                    del -= Time.deltaTime;
                    yield return null;
                }
                float time = 0;
                while (time < timer) {
                    // Clamping makes the last step land exactly on the target. With a time of 0.5
                    // and frames of 0.2, the fractions are 0.4, 0.8 and 1.0. A time of 0 skips the
                    // loop and leaves the rotation unchanged.
                    time = Mathf.Min(time + Time.deltaTime, timer);
                    if (transform == null) {
                        Debug.LogError(name + " is NULL");
                        yield break;
                    }
                    transform.localEulerAngles = Vector3.Lerp(startValue, target, time / timer);
                    yield return null;
                }
                yield return null;
                if (mode == TweenMode.Yoyo) {
                    // The return leg has no delay, one cycle and null hooks, so it neither fires
                    // the callbacks nor removes the dictionary entry.
                    yield return StartCoroutine(TweenRotateCoroutine(transform, target, startValue, timer, 0f, TweenMode.OneWay, 1, null, null));
                }
                cycles--;
                // The callback fires after every cycle, not only after the last one.
                onEndCallback?.Invoke();
            }
            // Clears the dictionary entry through OnEnd; the nested return legs pass null here.
            onEnd?.Invoke(transform);
        }

        private IEnumerator TweenScaleCoroutine(Transform transform, Vector3 startValue, Vector3 target, float timer, float delay, TweenMode mode, int cycles, System.Action<Transform> onEnd, System.Action onEndCallback) {
            string name = transform.name;
            while (cycles != 0) {
                {
                    float del = delay;
                    while (del > 0) {
                        del -= Time.deltaTime;
                        yield return null;
                    }
                }
                float time = 0;
                var value = startValue;
                // Linear blend: value = start + (target - start) * elapsed / time.
                var delta = target - value;
                while (time < timer) {
                    time += Time.deltaTime;
                    if (time > timer) {
                        time = timer;
                    }
                    float timeScale = time / timer;
                    value = startValue + delta * timeScale;
                    if (transform == null) {
                        Debug.LogErrorFormat("{0} transform is null! ", name);
                        yield break;
                    }
                    transform.localScale = value;
                    yield return null;
                }
                yield return null;
                if (mode == TweenMode.Yoyo) {
                    // The return leg starts from the current scale, which equals the target once
                    // the loop has reached the full time.
                    yield return StartCoroutine(TweenScaleCoroutine(transform, transform.localScale, startValue, timer, 0f, TweenMode.OneWay, 1, null, null));
                }
                cycles--;
                onEndCallback?.Invoke();
            }
            onEnd?.Invoke(transform);
        }

        Dictionary<Transform, Coroutine> coroutines = new Dictionary<Transform, Coroutine>();

        /// <summary>
        /// Halting through Stop skips both onEnd and onEndCallback, and a Yoyo return leg in
        /// progress runs as its own coroutine outside the dictionary.
        /// </summary>
        public override void Stop(Transform transform) {
            if (transform == null) {
                return;
            }

            Coroutine value = null;
            if (coroutines.TryGetValue(transform, out value)) {
                StopCoroutine(value);
                coroutines.Remove(transform);
            }
        }

        private IEnumerator TweenPositionCoroutine(Transform transform, Vector3 startValue, Vector3 target, float timer, float delay, TweenMode mode, int cycles, System.Action<Transform> onEnd, System.Action onEndCallback) {
            while (cycles != 0) {
                float time = 0;
                var value = startValue;
                var delta = target - value;
                string name = transform.name;
                {
                    float del = delay;
                    while (del > 0) {
                        del -= Time.deltaTime;
                        yield return null;
                    }
                }
                while (time < timer) {
                    time += Time.deltaTime;
                    if (time > timer) {
                        time = timer;
                    }
                    float timeScale = time / timer;
                    value = startValue + delta * timeScale;
                    if (transform == null) {
                        Debug.LogError(name + " is NULL");
                        yield break;
                    }
                    transform.localPosition = value;
                    yield return null;
                }
                // Snaps to the target even when a time of 0 skipped the loop, which rotation and
                // scale do not do.
                transform.localPosition = target;
                yield return null;
                if (mode == TweenMode.Yoyo) {
                    // The return leg starts from the snapped local position.
                    yield return StartCoroutine(TweenPositionCoroutine(transform, transform.localPosition, startValue, timer, 0f, TweenMode.OneWay, 1, null, null));
                }
                cycles--;
                onEndCallback?.Invoke();
            }
            onEnd?.Invoke(transform);
        }
    }
}
