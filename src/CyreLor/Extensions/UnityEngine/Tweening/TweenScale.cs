/*
 * Tweens the configured transform's scale from startValue to targetValue, optionally snapping to
 * startValue first, and gives each instance an id that appears in its error message.
 */
namespace CyreLor {
    using System;
    using UnityEngine;

    [Serializable]
    public class TweenScale : TweenBase {
        [Header("Установить стартовый скейл"), SerializeField]
        private bool setOnStart;
        [SerializeField, Space()]
        private string id = "";
        [SerializeField, Space()]
        private Vector3 startValue = Vector3.one;
        [SerializeField]
        private Vector3 targetValue = new Vector3(1.1f, 1.1f, 1.1f);
        static int idCounter = 0;

        public override bool Start() {
            if (!base.Start()) {
                return false;
            }

            // An empty id takes the shared static counter, so the first such instance gets "0" and
            // the next "1"; this runs before the null check, so instances that then fail still use
            // up a number.
            if (id == "") {
                id = idCounter.ToString();
                idCounter++;
            }

            if (Transform == null) {
                Debug.LogError("Transform is null! Id Script is " + id);
                return false;
            }

            if (setOnStart) {
                Transform.localScale = startValue;
            }

            Transform.Tween(OnEndTweenMethod, TweenParameter.Scale, startValue, targetValue, Time, Delay, Mode, Cycles);
            return true;
        }
    }
}
