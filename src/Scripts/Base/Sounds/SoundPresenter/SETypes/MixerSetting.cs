/*
 * Converts one volume value to decibels and writes it to the named option parameter on each listed
 * mixer group's AudioMixer.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

namespace CyreLor
{
    [Serializable]
    public class MixerSetting
    {
        public OptionType Parameter => parameter;
        public AudioMixerGroup[] Mixers => mixers;

        [SerializeField]
        private string name = "";
        [SerializeField]
        private OptionType parameter = OptionType.None;
        [SerializeField]
        private AudioMixerGroup[] mixers;
        [SerializeField]
        private Clamper decibelsConstraint = new Clamper(-40, 0, 0);
		public void Set(float value)
        {
            if (Mixers != null)
            {
                // A positive value maps to ten times its natural log, so 1 gives 0 and 0.5 gives
                // about -6.9; zero or negative values use the constraint's min instead.
                var decibelsValue = value > 0 ? Mathf.Log(value) * 10f : decibelsConstraint.min;

                for (int i = 0; i < Mixers.Length; i++)
                {
                    Mixers[i].audioMixer.SetFloat(Parameter.ToString(), decibelsValue);
                }
            }
        }
	}
}
