/*
 * Keeps start and end colors and a UI Image for a color tween; Start returns the base use flag and
 * does nothing else with them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor {
    using System;

    [Serializable]
    public class TweenColor : TweenBase {
        [SerializeField]
        private Color startValue = Color.white;
        [SerializeField]
        private Color endValue = Color.white;
        [SerializeField]
        private UnityEngine.UI.Image image;

        public override bool Start() {
            if (!base.Start()) {
                return false;
            }
            return true;
        }
    }
}
