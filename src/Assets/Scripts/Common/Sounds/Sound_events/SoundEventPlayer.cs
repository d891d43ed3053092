/*
 * Plays one sound event at this object's position and fades it out when the object is destroyed.
 * Playback starts in Start if the Sounds service already exists, otherwise on ProfileLoaded. The
 * stored AudioSource keeps the sound from being played twice.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace CyreLor
{
    public class SoundEventPlayer : MonoBehaviourBase, ISubscriber
    {
        [SerializeField]
        private SoundEventBase soundEvent;

        private AudioSource source;

        public string Description { get; set; }

        private void Start()
        {
            this.UI.AddSubscriber(this);

            if (StaticType.Sounds.Exists())
            {
                Play();
            }
        }

        private void Play()
        {
            if (this.source != null)
            {
                return;
            }

            this.source = this.soundEvent.Play(this.transform, this.transform.position);
        }

        private void OnDestroy()
        {
            if (this.source != null && StaticType.Coroutines.Exists())
            {
                // The fade runs on the shared coroutine service with the source passed in, and
                // only if a source was obtained.
                StaticType.Coroutines.Instance<ICoroutines>().StartStaticCoroutine(this, FadeOut(0.5f, this.source));
            }

            this.UI.RemoveSubscriber(this);
        }

        private IEnumerator FadeOut(float time, AudioSource source)
        {
            float fullTime = time;

            while (time > 0)
            {
                time -= Time.deltaTime;
                if (source != null)
                {
                    // Volume falls linearly with the time left; for example, with 0.5 s in total,
                    // after 0.25 s it is 0.5. The source's game object is destroyed once the loop
                    // ends.
                    source.volume = time / fullTime;
                }

                yield return null;
            }

            if (source != null)
            {
                Destroy(source.gameObject);
            }
        }

        public void Reaction(Message message, params object[] parameters)
        {
            if (message == Message.ProfileLoaded)
            {
                this.Play();
            }
        }
    }
}
