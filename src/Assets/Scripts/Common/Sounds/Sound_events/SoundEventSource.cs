/*
 * Sound event asset that plays a single sound id at the position given as the first parameter and
 * returns the AudioSource from the Sounds service.
 */
using UnityEngine;

namespace CyreLor
{
    [CreateAssetMenu(menuName = "Sound Node/Source", order = 0)]
    public class SoundEventOneShot : SoundEventBase
    {
        [SoundMixerSelector]
        [SerializeField]
        private int soundId = -1;

        public override AudioSource Play(params object[] parameters)
        {
            // -1 marks an unset id, so this logs an error and returns null.
            if (this.soundId == -1)
            {
                Debug.LogError(this.name + " sound is -1!", this);
                return null;
            }

            AudioSource result = StaticType.Sounds.Instance<ISounds>().Play(this.soundId, parameters.Get<Vector3>(0));

            return result;
        }
        
    }
}
