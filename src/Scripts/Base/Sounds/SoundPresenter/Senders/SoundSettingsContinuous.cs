/*
 * Routes continuous values, keyed by SoundContinuousType, to the sounds configured for that type,
 * and skips a value that repeats. The last value for each type is kept in a lazily created
 * dictionary. Play checks that dictionary before asking each matching SoundContinuous to update
 * its states.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class SoundSettingsContinuous : MonoBehaviour, ISoundSettings
    {
        private Dictionary<int, float> values;
        /// <summary>
        /// The dictionary is created on first access, so the map exists without an Awake step.
        /// </summary>
        private Dictionary<int, float> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<int, float>();
                }

                return values;
            }
        }

        [SerializeField]
        private SoundContinuous[] sounds;

        public string Description
        {
            get
            {
                return "[SoundSettingsContinuous] " + name;
            }
            set
            {
                name = value;
            }
        }
        public void Reaction(Message message, params object[] parameters)
        {
            
        }

        /// <summary>
        /// Returns true only when the stored value for this type equals the new one. Otherwise it
        /// records the new value and returns false, so the first value seen for a type always
        /// counts as a change.
        /// </summary>
        private bool CheckValue(SoundContinuousType type, float value)
        {
            float v = 0;

            if (Values.TryGetValue((int)type, out v))
            {
                if (v == value)
                {
                    return true;
                }
                else
                {
                    Values[(int)type] = value;
                    return false;
                }
            }

            Values.Add((int)type, value);
            return false;
        }

        private void Play(float value, SoundContinuousType type)
        {
            if (CheckValue(type, value))
            {
                return;
            }

            for (int i = 0; i < sounds.Length; i++)
            {
                if (sounds[i].Type == type)
                {
                    sounds[i].Check(value, this);
                }
            }
        }

        public void Play(EffectTarget target, Vector3 position)
        {
            

        }

        public void Play(EffectTarget target)
        {
            
        }
    }
}
