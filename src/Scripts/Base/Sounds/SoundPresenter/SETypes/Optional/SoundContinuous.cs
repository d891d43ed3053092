/*
 * Turns each state sound on or off depending on whether one continuous value falls in its range.
 */
using System;
using UnityEngine;

namespace CyreLor
{
    [Serializable]
    public class SoundContinuous
    {
        public SoundContinuousType Type
        {
            get
            {
                return type;
            }
        }

        [SerializeField]
        private string name = "";
        [SerializeField]
        private SoundContinuousType type;
        [SerializeField]
        private SoundContinuousState[] states;
        [SerializeField]
        private bool loop;
        public void Check(float value, MonoBehaviour parent)
        {
            for (int i = 0; i < states.Length; i++)
            {
                // The range excludes min and includes Max: for 0.2 to 0.5, a value of 0.5 plays
                // but 0.2 does not.
                var play = value > states[i].Value.min && value <= states[i].Value.Max;

                states[i].Play(play, parent, loop);
            }
        }
    }
}
