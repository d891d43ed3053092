/*
 * Wraps DOTween so callers work with tweens by string id instead of DOTween objects. Each creation
 * method builds a DOTween tween and passes it to Add, which stores it under a fresh id and hooks
 * its kill to remove that entry, so the dictionary holds only live tweens. The control methods
 * look the id up through Get, and an id whose tween has ended resolves to null. CreateSequence
 * moves the listed tweens out of the map into a new sequence, which then gets its own id.
 */
namespace CyreLor {
    using System;
    using System.Collections.Generic;
    using DG.Tweening;
    using DG.Tweening.Core;
    using UnityEngine;

    /// <summary>
    /// Твины по строковому id поверх DOTween (StaticType.DOTween): id → твин DOTween, пока он жив.
    /// </summary>
    public class TweenAnimationDOTween : TweenAnimationBase {
        #region implemented abstract members of StaticBehaviour
        public override StaticType StaticType { get => StaticType.DOTween; }
        #endregion

        /// <summary>
        /// Live tweens by id. An entry leaves when its tween is killed or when CreateSequence moves
        /// it into a sequence.
        /// </summary>
        private Dictionary<string, DG.Tweening.Tween> tweens = new Dictionary<string, DG.Tweening.Tween>();
        /// <summary>
        /// Source of ids: each Add takes the current value and increments it, so the first tween
        /// gets "0" and the second "1".
        /// </summary>
        private int idCounter;

        public override string To(CyreLorGetter<float> getter, Action<float> setter, float endValue, float duration) {
            // The getter and setter are wrapped as DOTween delegates, so the tween reads the
            // current value through getter and writes each step through setter.
            return Add(DG.Tweening.DOTween.To(new DOGetter<float>(getter), new DOSetter<float>(setter), endValue, duration));
        }

        public override string To(CyreLorGetter<double> getter, Action<double> setter, double endValue, float duration) {
            return Add(DG.Tweening.DOTween.To(new DOGetter<double>(getter), new DOSetter<double>(setter), endValue, duration));
        }

        public override string To(CyreLorGetter<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration) {
            return Add(DG.Tweening.DOTween.To(new DOGetter<Vector2>(getter), new DOSetter<Vector2>(setter), endValue, duration));
        }

        public override string To(CyreLorGetter<Color> getter, Action<Color> setter, Color endValue, float duration) {
            return Add(DG.Tweening.DOTween.To(new DOGetter<Color>(getter), new DOSetter<Color>(setter), endValue, duration));
        }

        public override string DOLocalMove(Transform target, Vector3 endValue, float duration, bool snapping = false) {
            return Add(ShortcutExtensions.DOLocalMove(target, endValue, duration, snapping));
        }

        public override string DOLocalMoveX(Transform target, float endValue, float duration, bool snapping = false) {
            return Add(ShortcutExtensions.DOLocalMoveX(target, endValue, duration, snapping));
        }

        public override string DOLocalMoveY(Transform target, float endValue, float duration, bool snapping = false) {
            return Add(ShortcutExtensions.DOLocalMoveY(target, endValue, duration, snapping));
        }

        public override string DOScale(Transform target, Vector3 endValue, float duration) {
            return Add(ShortcutExtensions.DOScale(target, endValue, duration));
        }

        public override string DORotate(Transform target, Vector3 endValue, float duration, CyreLor.RotateMode mode = CyreLor.RotateMode.Fast) {
            // The enum is cast by its underlying number, so CyreLor.RotateMode values must match
            // DOTween's RotateMode values.
            return Add(ShortcutExtensions.DORotate(target, endValue, duration, (DG.Tweening.RotateMode)mode));
        }

        /// <summary>
        /// Последовательность из твинов по их id (друг за другом); loops = -1 — бесконечно.
        /// </summary>
        public override string CreateSequence(List<string> tweens = null, int loops = -1) {
            // If the list is null or none of its ids are live, the sequence stays empty but is
            // still registered and returned.
            var sequence = DG.Tweening.DOTween.Sequence();
            if (tweens != null) {
                foreach (var id in tweens) {
                    DG.Tweening.Tween tween;
                    if (this.tweens.TryGetValue(id, out tween)) {
                        // твин теперь часть последовательности и живёт вместе с ней
                        this.tweens.Remove(id);
                        sequence.Append(tween);
                    }
                }
            }
            // Loops apply to the whole sequence, not to each appended tween.
            sequence.SetLoops(loops);
            return Add(sequence);
        }

        /// <summary>
        /// The id must come from CreateSequence, because only a Sequence can take an interval.
        /// </summary>
        public override void AppendInterval(string sequenceID, float time) {
            (Get(sequenceID) as Sequence).AppendInterval(time);
        }

        public override void SetEase(string id, CyreLor.Ease ease) {
            Get(id).SetEase((DG.Tweening.Ease)ease);
        }

        public override void SetDelay(string id, float delay) {
            Get(id).SetDelay(delay);
        }

        public override void OnComplete(string id, Action action) {
            Get(id).OnComplete(new TweenCallback(action));
        }

        public override void OnStart(string id, Action action) {
            Get(id).OnStart(new TweenCallback(action));
        }

        public override void Kill(string id) {
            Get(id).Kill();
        }

        public override void GlobalTimeScale(float val) {
            // This changes DOTween's global scale, so it affects every DOTween tween, including
            // those not in this map.
            DG.Tweening.DOTween.timeScale = val;
        }

        public override void SetTimeScale(string id, float val) {
            var tween = Get(id);
            // A finished or killed id gives null, so the call does nothing.
            if (tween != null) tween.timeScale = val;
        }

        private string Add(DG.Tweening.Tween tween) {
            // Post-increment means that after "0" is issued, the counter holds 1 for the next
            // tween.
            string id = (idCounter++).ToString();
            tweens[id] = tween;
            // When DOTween kills the tween, this removes its entry. If the tween was already moved
            // into a sequence, the Remove finds nothing and has no effect.
            tween.OnKill(() => tweens.Remove(id));
            return id;
        }

        /// <summary>
        /// Живой твин по id; null, если он уже закончился или убит.
        /// </summary>
        private DG.Tweening.Tween Get(string id) {
            DG.Tweening.Tween tween;
            // A missing id leaves the out value at its default, so the method returns null instead
            // of throwing.
            tweens.TryGetValue(id, out tween);
            return tween;
        }
    }
}
