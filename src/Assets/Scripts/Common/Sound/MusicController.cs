/*
 * Plays background music by named placement, cross-fading between AudioSources configured in the
 * inspector. MusicController keeps one current MusicSetting. Its Play(placement) fades the current
 * setting out and the new one in. Each MusicSetting picks a random clip id, fetches the clip from
 * the Sounds service and runs its fades through the shared coroutine service. After ProfileLoaded
 * arrives, Init reads a bool setting, makes every music source's game object follow it, and
 * repeats this on each change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CyreLor.ATTRIBUTES;

using UnityEngine;
using UnityEngine.Audio;

namespace CyreLor
{
    /// <summary>
    /// One placement's pool of music clip ids and the AudioSource that plays them; the placement
    /// string is the key MusicController looks it up by.
    /// </summary>
    [Serializable]
    public class MusicSetting
    {
        [SerializeField]
        private string placement;

        [SerializeField]
        [SoundMixerSelector(SoundMixer.Music)]
        private List<int> sounds;

        [SerializeField]
        private AudioSource source;

        public AudioSource Source
        {
            get
            {
                return this.source;
            }
        }

        public string Placement
        {
            get
            {
                return this.placement;
            }
        }

        public virtual void Play(float time)
        {
            int id = this.sounds.RandomElement();

            AudioClip clip = StaticType.Sounds.Instance<ISounds>().GetClip(id);
            if (clip == null)
            {
                Debug.LogErrorFormat("clip '{0}' was not found!", id);
                return;
            }

            source.clip = clip;
            source.Play();
            // The source starts silent right after Play, so Fade sees the sign of 1 minus 0 as +1
            // and raises the volume.
            source.volume = 0;

            if (time > 0)
            {
                StaticType.Coroutines.Instance<ICoroutines>().StartStaticCoroutine(this, this.Fade(time, 1));
            }
            else
            {
                this.source.volume = 1f;
            }
        }

        private IEnumerator Fade(float time, float volume)
        {
            // Only the direction comes from the current volume; each frame then shifts the volume
            // by deltaTime divided by the time still left.
            float volumeDir = Mathf.Sign(volume - this.source.volume);
            while (time > 0)
            {
                float volumeShift = Time.deltaTime / time;
                source.volume += volumeDir * volumeShift;
                time -= Time.deltaTime;

                yield return new WaitForEndOfFrame();
            }

            // After the loop the volume is set to the target exactly, and a fade to 0 also stops
            // the source.
            this.source.volume = volume;
            if (this.source.volume == 0)
            {
                this.source.Stop();
            }
        }

        public void Stop(float time)
        {
            // Volume is forced to 1 first, so Fade computes a direction of -1 and always starts
            // the fade-out from full volume.
            source.volume = 1;
            if (time > 0)
            {
                StaticType.Coroutines.Instance<ICoroutines>().StartStaticCoroutine(this, this.Fade(time, 0));
            }
            else
            {
                this.source.volume = 0;
                this.source.Stop();
            }
        }
    }

    public class MusicController : StaticBehaviour, IMusic
    {
        [SerializeField]
        [ReferenceSelector(ReferenceType.Bools)]
        private string dataBoolId = "bools.settings.music";

        public override StaticType StaticType { get { return StaticType.Music; } }

        [SerializeField]
        private List<MusicSetting> settings;
        private MusicSetting current;

        private DataBool data;

        private Dictionary<string, MusicSetting> settingsDictionary;
        
        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);

            if (message == Message.ProfileLoaded)
            {
                this.Init();
            }
        }

        protected Dictionary<string, MusicSetting> SettingsDictionary
        {
            get
            {
                // Built lazily on first use from the serialized list; a repeated placement
                // overwrites the earlier entry, so the last one wins.
                if (this.settingsDictionary == null)
                {
                    this.settingsDictionary = new Dictionary<string, MusicSetting>();
                    foreach (MusicSetting setting in this.settings)
                    {
                        this.settingsDictionary[setting.Placement] = setting;
                    }
                }

                return this.settingsDictionary;
            }
        }

        private void Start()
        {
            StaticType.ProfileCommon.AddSubscriber(this);

            StaticType.UI.AddSubscriber(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            StaticType.ProfileCommon.RemoveSubscriber(this);
            StaticType.UI.RemoveSubscriber(this);
        }

        protected virtual void Init()
        {
            this.data = ExtensionsBase.GetData<DataBool>(ReferenceType.Bools, this.dataBoolId);

            // If the bool setting is not found, the sources are left as they are and no change
            // handler is attached.
            if (this.data != null)
            {
                this.data.OnChangedItem += this.SetSounds;
                this.SetSounds();
            }
        }
        
        private void SetSounds()
        {
            if (this.data != null)
            {
                foreach(MusicSetting setting in this.settings)
                {
                    // With playOnAwake set, re-enabling a source's game object starts it playing
                    // again; when the setting is false, every music source is switched off.
                    setting.Source.playOnAwake = true;
                    setting.Source.gameObject.SetActive(this.data.Value);
                }
            }
        }

        public virtual void Play(string placement)
        {
            if (!this.SettingsDictionary.TryGetValue(placement, out MusicSetting setting))
            {
                Debug.LogErrorFormat(this, "placement '{0}' was not found", placement);
                return;
            }

            if (this.current != null)
            {
                // A request for the placement already playing does nothing, so the track is not
                // restarted.
                if (this.current.Placement == placement)
                {
                    return;
                }
                // The old track fades out over 2 seconds while the new one fades in over 0.5
                // seconds, so the two overlap briefly.
                this.current.Stop(2);
            }

            this.current = setting;
            this.current.Play(0.5f);
        }
    }
}
