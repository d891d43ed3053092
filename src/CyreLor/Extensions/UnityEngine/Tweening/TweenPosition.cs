/*
 * Tweens the configured transform's position from startValue to targetValue using the base time,
 * delay, mode and cycles, and returns false without tweening when use is off.
 */
namespace CyreLor {
    using System;
    using UnityEngine;

    [Serializable]
    public class TweenPosition : TweenBase {
        [SerializeField]
        private Vector3 startValue = Vector3.one;
        [SerializeField]
        private Vector3 targetValue = new Vector3(1.1f, 1.1f, 1.1f);

        public override bool Start() {
            if (!base.Start()) {
                return false;
            }
            Transform.Tween(OnEndTweenMethod, TweenParameter.Position, startValue, targetValue, Time, Delay, Mode, Cycles);
            return true;
        }
    }
}
