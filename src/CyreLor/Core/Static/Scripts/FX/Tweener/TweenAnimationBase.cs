/*
 * Declares the full tweening surface behind ITweenAnimation as virtual members of a
 * StaticBehaviour registered as StaticType.TweenAnimation. Tween and Stop have empty bodies and
 * every other member throws NotImplementedException, so any working animation comes from a
 * subclass that overrides them. The value and transform methods return a string, the same type
 * that the sequence, easing, callback and control methods take as their id, which is how results
 * of one call can feed into the others.
 */
namespace CyreLor {
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class TweenAnimationBase : StaticBehaviour, ITweenAnimation {
        #region implemented abstract members of StaticBehaviour
        public override StaticType StaticType { get => StaticType.TweenAnimation; }
        #endregion

        /// <summary>
        /// After the transform, its parameter list matches what TweenPosition and TweenScale pass
        /// to Transform.Tween: a completion callback, the property to animate, start and target
        /// vectors, time, delay, TweenMode and cycle count. Here it does nothing, so calling it on
        /// this class leaves the transform untouched and never invokes onEndCallback.
        /// </summary>
        public virtual void Tween(Transform transform, System.Action onEndCallback, TweenParameter parameter, Vector3 start, Vector3 target, float time, float delay, TweenMode mode, int cycles) {

        }

        /// <summary>
        /// Empty here, so nothing is stopped unless a subclass overrides it.
        /// </summary>
        public virtual void Stop(Transform transform) { }

        /// <summary>
        /// The To overloads share one shape, a getter, a setter, an end value and a duration, and
        /// differ only in the value type.
        /// </summary>
        public virtual string To(CyreLorGetter<float> getter, Action<float> setter, float endValue, float duration) { throw new NotImplementedException(); }

        public virtual string To(CyreLorGetter<double> getter, Action<double> setter, double endValue, float duration) { throw new NotImplementedException(); }

        public virtual string To(CyreLorGetter<string> getter, Action<string> setter, string endValue, float duration) { throw new NotImplementedException(); }

        public virtual string To(CyreLorGetter<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration) { throw new NotImplementedException(); }

        public virtual string To(CyreLorGetter<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) { throw new NotImplementedException(); }

        public virtual string To(CyreLorGetter<Vector4> getter, Action<Vector4> setter, Vector4 endValue, float duration) { throw new NotImplementedException(); }

        /// <summary>
        /// Unlike the other To overloads, the Quaternion one takes its end value as a Vector3, not
        /// a Quaternion.
        /// </summary>
        public virtual string To(CyreLorGetter<Quaternion> getter, Action<Quaternion> setter, Vector3 endValue, float duration) { throw new NotImplementedException(); }

        public virtual string To(CyreLorGetter<Rect> getter, Action<Rect> setter, Rect endValue, float duration) { throw new NotImplementedException(); }

        public virtual string To(CyreLorGetter<RectOffset> getter, Action<RectOffset> setter, RectOffset endValue, float duration) { throw new NotImplementedException(); }

        public virtual string To(CyreLorGetter<int> getter, Action<int> setter, int endValue, float duration) { throw new NotImplementedException(); }

        public virtual string To(CyreLorGetter<Color> getter, Action<Color> setter, Color endValue, float duration) { throw new NotImplementedException(); }

        public virtual string To(CyreLorGetter<uint> getter, Action<uint> setter, uint endValue, float duration) { throw new NotImplementedException(); }

        /// <summary>
        /// The DOLocalMove family takes either a full vector or a single axis end value, plus an
        /// optional snapping flag that defaults to false.
        /// </summary>
        public virtual string DOLocalMove(Transform target, Vector3 endValue, float duration, bool snapping = false) { throw new NotImplementedException(); }

        public virtual string DOLocalMoveX(Transform target, float endValue, float duration, bool snapping = false) { throw new NotImplementedException(); }

        public virtual string DOLocalMoveY(Transform target, float endValue, float duration, bool snapping = false) { throw new NotImplementedException(); }

        public virtual string DOLocalMoveZ(Transform target, float endValue, float duration, bool snapping = false) { throw new NotImplementedException(); }

        /// <summary>
        /// The DOScale methods take no snapping flag, unlike the move methods above.
        /// </summary>
        public virtual string DOScale(Transform target, Vector3 endValue, float duration) { throw new NotImplementedException(); }

        public virtual string DOScaleX(Transform target, float endValue, float duration) { throw new NotImplementedException(); }

        public virtual string DOScaleY(Transform target, float endValue, float duration) { throw new NotImplementedException(); }

        public virtual string DOScaleZ(Transform target, float endValue, float duration) { throw new NotImplementedException(); }

        /// <summary>
        /// Both rotate methods default mode to RotateMode.Fast and share the same parameter list.
        /// </summary>
        public virtual string DORotate(Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { throw new NotImplementedException(); }

        public virtual string DOLocalRotate(Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { throw new NotImplementedException(); }

        /// <summary>
        /// One sequence constructor takes a given id with intID defaulting to false; the other two
        /// build from an optional list of tween strings with loops defaulting to -1.
        /// </summary>
        public virtual string CreateSequence(string id, bool intID = false) { throw new NotImplementedException(); }

        public virtual string CreateSequence(List<string> tweens = null, int loops = -1) { throw new NotImplementedException(); }

        public virtual string CreateSequenceComplex(List<string> tweens = null, int loops = -1) { throw new NotImplementedException(); }

        public virtual void AppendInterval(string sequenceID, float time) { throw new NotImplementedException(); }

        public virtual void SetEase(string id, Ease ease) { throw new NotImplementedException(); }

        public virtual void SetTarget(string id, object target) { throw new NotImplementedException(); }

        public virtual void SetDelay(string id, float delay) { throw new NotImplementedException(); }

        public virtual void SetRelative(string id, bool rel) { throw new NotImplementedException(); }

        public virtual void OnComplete(string id, Action action) { throw new NotImplementedException(); }

        public virtual void OnStart(string id, Action action) { throw new NotImplementedException(); }

        public virtual void Kill(string id) { throw new NotImplementedException(); }

        public virtual void Complete(string id) { throw new NotImplementedException(); }

        /// <summary>
        /// GlobalTimeScale takes no id, unlike SetTimeScale below, which targets a single id.
        /// </summary>
        public virtual void GlobalTimeScale(float val) { throw new NotImplementedException(); }

        public virtual void SetTimeScale(string id, float val) { throw new NotImplementedException(); }

        public virtual float GetDuration(string id) { throw new NotImplementedException(); }

        public virtual float GetTimeScale(string id) { throw new NotImplementedException(); }

        public virtual void GoTo(string id, float pos) { throw new NotImplementedException(); }

        public virtual void Restart(string id) { throw new NotImplementedException(); }

        /// <summary>
        /// Append takes the sequence id first and the id being added second.
        /// </summary>
        public virtual void Append(string seqID, string id) { throw new NotImplementedException(); }

        /// <summary>
        /// Keyed by Transform, so it holds at most one Coroutine per transform.
        /// </summary>
        private Dictionary<Transform, Coroutine> coroutines = new Dictionary<Transform, Coroutine>();
    }
}
