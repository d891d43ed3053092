/*
 * Plays one of several configured sound ids at a world position. Calls closer together than offset
 * seconds are dropped, and the rest are filtered by a probability roll before delay is passed on
 * with the sound. GetTrueRandom avoids recently chosen ids by keeping a short history. That
 * history is capped by uniqueRandomElementsCount and by the number of distinct ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CyreLor
{
    [Serializable]
    public class SoundPositioner
    {
        public float Delay => delay;
        public EffectTarget Target => target;

        [SerializeField]
        private string name = "";

        [SoundMixerSelector(SoundMixer.Effect, SoundMixer.Shot, SoundMixer.Explosion, SoundMixer.Hit, SoundMixer.UI)]
        [SerializeField]
        private int[] randomSounds;

        [SerializeField]
        private int uniqueRandomElementsCount = 1;
        [SerializeField]
        private EffectTarget target;
        [SerializeField]
        private float delay;
        [SerializeField]
        private float offset = 0.25f;
        [SerializeField]
        private float probability = 1f;

        private float lastTime;

        private List<int> denySounds = new List<int>();
        public void Play(Vector3 position)
        {
            if (Time.time - lastTime < offset)
            {
                return;
            }

            // The timestamp is set before the probability roll, so a failed roll still starts the
            // cooldown.
            lastTime = Time.time;

            if (UnityEngine.Random.Range(0f, 1f) <= probability)
            {
                StaticType.Sounds.Instance<ISounds>().Play(GetTrueRandom(), position, delay);
            }
        }

        private int GetTrueRandom()
        {
            // Example: ids {3,5,7}, count 2, history [3,5] is full. 3 is dropped, leaving [5], so
            // the next pick is 3 or 7. Capping at the distinct count leaves at least one id free,
            // so the retry loop below can finish.
            if (denySounds.Count > 0 && denySounds.Count >= Mathf.Min(uniqueRandomElementsCount, randomSounds.Distinct().Count()))
            {
                denySounds.RemoveAt(0);
            }

            var result = randomSounds.RandomElement();

            while (denySounds.Contains(result))
            {
                result = randomSounds.RandomElement();
            }

            denySounds.Add(result);

            return result;
        }
    }
}
