/*
 * Property attribute that stores a chosen set of SoundMixer values as ints, kept in the order they
 * were passed, for use on serialized fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class SoundMixerSelectorAttribute : PropertyAttribute
    {
        public readonly List<int> mixer;

        public SoundMixerSelectorAttribute(params SoundMixer[] mixer)
        {
            this.mixer = new List<int>(mixer.Length);
            for (int i = 0; i < mixer.Length; i++)
            {
                this.mixer.Add((int)mixer[i]);
            }
        }
    }
}
