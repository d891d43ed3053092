/*
 * Holds one continuous sound that is switched on and off with volume fades. Turning it on plays a
 * random clip from clips through the ISounds service and parents the returned source to the
 * caller's transform. It then runs Fade as a coroutine on that MonoBehaviour. Turning it off fades
 * the same stored source out and stops it. A running fade is stopped through the given parent
 * before a new one starts, so the same parent is expected on every call.
 */
using System;
using System.Collections;
using UnityEngine;

namespace CyreLor
{
    [Serializable]
    public class SoundContinuousState
    {
        public bool Played => played;
        public Clamper Value => value;

        [SerializeField]
        private string name = "";
        [SerializeField]
        private Clamper value;
        [SerializeField]
        [SoundMixerSelector(SoundMixer.Engine)]
        private int[] clips;

        [SerializeField]
        private float fadeIn = 0.5f;
        [SerializeField]
        private float fadeOut = 0.5f;
        [SerializeField]
        private Clamper pitchConstraints = new Clamper(-3, 0, 3);

        /// <summary>
        /// Serialized so a preassigned source can be reused for looping playback. It is replaced by
        /// whatever ISounds.Play returns.
        /// </summary>
        [SerializeField]
        private AudioSource source;
        [SerializeField]
        private float minimumTime;
        private float volume;
        private float pitch;
        private bool played;
        private Coroutine fadeRoutine;
        public void Play(bool play, MonoBehaviour parent, bool loop)
        {
            // Repeated calls with the current state do nothing, so a second request to play does
            // not restart the clip or the fade.
            if (played == play)
            {
                return;
            }

            played = play;

            if (play)
            {
                // When looping, the stored source is handed back to be reused and the loop flag is
                // passed along as well. A one-shot always asks for a fresh source.
                var playedSource = StaticType.Sounds.Instance<ISounds>().Play(clips.RandomElement(), parent.transform.position, loop ? source : null, loop);
                if (playedSource == null)
                {
                    // If no source comes back, the state stays off, so a later Play(true) tries
                    // again.
                    played = false;
                    return;
                }
                this.source = playedSource;
                this.source.loop = loop;
                this.source.transform.SetParent(parent.transform);
                this.source.transform.localPosition = Vector3.zero;
            }

            if (fadeRoutine != null)
            {
                parent.StopCoroutine(fadeRoutine);
            }

            fadeRoutine = parent.StartCoroutine(Fade(play ? fadeIn : fadeOut, play, this.source));
        }

        IEnumerator Fade(float time, bool play, AudioSource source)
        {
            // Fading in starts from silence. Fading out starts from the current volume.
            source.volume = play ? 0f : source.volume;

            // Example: fadeIn 0.5 gives startTime 0.5, so 0.25 s in the volume is 1 - 0.25/0.5 =
            // 0.5. Fading out from volume 1 is the mirror of this, going from 1 down to 0 over
            // fadeOut.
            var startTime = play ? time : time * source.volume;

            while (time > 0f)
            {
                time -= Time.deltaTime;
                // Clamping at zero stops the last frame from overshooting. The loop then exits and
                // the final volume is set exactly.
                if (time < 0) time = 0;

                float value = Mathf.Clamp01(play ? 1f - time / startTime : time / startTime);
                SetVolume(source, value);
                yield return null;
            }

            SetVolume(source, (play ? 1 : 0));

            if (!play)
            {
                // Only a fade-out stops the source. A fade-in leaves it playing at full volume.
                source.Stop();
            }
        }

        public void SetPitch(AudioSource source, float pitch)
        {
            source.pitch = pitch;
        }

        private void SetVolume(AudioSource source, float volume)
        {
            source.volume = volume;
        }
    }
}
