/*
 * Pairs an AudioSource with the mixer group it should output to, tagged with a SoundMixer
 * category.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

namespace CyreLor
{
    [Serializable]
    public class AudioMixerSource
    {
        public SoundMixer Mixer => mixer;
        public AudioSource Source => source;
        public AudioMixerGroup MixerGroup => mixerGroup;

        [SerializeField]
        private string name = "Source";
        [SerializeField]
        private SoundMixer mixer = SoundMixer.UI;
        [SerializeField]
        private AudioSource source;
        [SerializeField]
        private AudioMixerGroup mixerGroup;
        public void Play(AudioClip clip)
        {
            source.clip = clip;
            source.Play();
        }

        public void Init()
        {
            // Play does not set routing, so Init must run first for output to go through
            // mixerGroup.
            this.source.outputAudioMixerGroup = mixerGroup;
        }
    }
}
