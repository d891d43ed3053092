/*
 * Lets a scene object play a sound event asset by forwarding Play and its parameters to it.
 */
using UnityEngine;

namespace CyreLor
{
    public class SoundEventsContainerMono : MonoBehaviour
    {
        [SerializeField]
        private SoundEventBase container;

        public AudioSource Play(params object[] parameters)
        {
            return this.container.Play(parameters);
        }
    }
}
