/*
 * Holds a runtime list of audio sources of one type and sets their volume together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	public class AudioSourceContainer: MonoBehaviour
    {
        public AudioSourceType Type => type;

        public List<AudioSource> AudioSources => audioSources;

        [SerializeField]
        private AudioSourceType type = AudioSourceType.None;

        /// <summary>
        /// The list is not serialized, so it starts empty and is filled through AudioSources, which
        /// returns this same list.
        /// </summary>
        private List<AudioSource> audioSources = new List<AudioSource>();

        public void SetVolume(float volume)
        {
            foreach (var item in audioSources)
            {
                item.volume = volume;
            }
        }

    }
}
