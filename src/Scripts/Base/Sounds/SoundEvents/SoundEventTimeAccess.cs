/*
 * Sound event that forwards Play to its output only when enough time has passed since the last
 * forwarded call.
 */
using UnityEngine;

namespace CyreLor
{
    [CreateAssetMenu(menuName = "Sound Node/Time Access", order = 102)]
    public class SoundEventTimeAccess : SoundEventSimple
    {
        [SerializeField]
        private float timeAccess = 0.125f;
        private double lastTime;

        public override AudioSource Play(params object[] parameters)
        {
            var currentTime = ExtensionsBase.CurrentTime();

            // With timeAccess 0.125 and lastTime 10.0, a call at 10.1 returns null and a call at
            // 10.2 plays.
            if (currentTime - this.lastTime < this.timeAccess)
            {
                return null;
            }

            this.lastTime = currentTime;

            return output.Play(parameters);
        }
    }
}
