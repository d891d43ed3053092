/*
 * Central sound service registered in the static container. It indexes SFXEffect entries by ID and
 * template AudioMixerSource entries by mixer, and pools AudioSource objects for one-shot effects.
 * It also reacts to sound request, option change and profile load messages. Play(int) throttles by
 * each effect's Time, then takes a caller's source or a pooled one configured from the mixer
 * template. It plays that source at a position and, unless told otherwise, returns it to the pool
 * once it stops. The profile's sound toggle switches volume on the templates and on every source
 * created for a mixer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace CyreLor
{
    public class Sounds : ResourcesContainer, ISounds, IStatic, ISender, ISubscriber
	{
        /// <summary>
        /// Supplies the configured effects to the base container.
        /// </summary>
        protected override IResource[] GetResources()
        {
			return sounds;
		}

        [SerializeField]
        private bool debug = true;
        [SerializeField]
        private AudioMixerSource[] sources;
        [SerializeField]
        private SFXEffect[] sounds;
		[SerializeField]
		private MixerSetting[] settings;
		/// <summary>
		/// Pool of idle sources. GetSource takes from the front, and DisableSource appends finished
		/// ones.
		/// </summary>
		[SerializeField]
		private List<AudioSource> dynamicSources;
		[SerializeField]
        [ATTRIBUTES.ReferenceSelector(ReferenceType.Bools)]
        private string dataBoolId = "bools.settings.sound";
        private DataBool data;
		/// <summary>
		/// Every source configured for a mixer by InitSource, kept so SetSounds can switch their
		/// volume along with the template's.
		/// </summary>
		private Dictionary<SoundMixer, List<AudioSource>> createdSources = new Dictionary<SoundMixer, List<AudioSource>>();
        private Dictionary<int, SFXEffect> soundsByID;
        private Dictionary<SoundMixer, AudioMixerSource> sourcesByMixer;
        private List<ISubscriber> subscribers;

		/// <summary>
		/// Last play time per effect id, used only for effects whose Time is above zero.
		/// </summary>
		private Dictionary<int, float> times = new Dictionary<int, float>();
		protected Dictionary<SoundMixer, AudioMixerSource> SourcesByMixer
        {
            get
            {                 
                // Built once on first access. The first entry for each mixer wins, and only that
                // entry gets Init, so later duplicates are ignored. Changes to sources after that
                // first read are not picked up.
                if (this.sourcesByMixer == null)
				{
					this.sourcesByMixer = new Dictionary<SoundMixer, AudioMixerSource>();

					for (int i = 0; i < this.sources.Length; i++)
					{
                        if (!this.sourcesByMixer.ContainsKey(this.sources[i].Mixer))
                        {
                            this.sources[i].Init();
                            this.sourcesByMixer.Add(this.sources[i].Mixer, this.sources[i]);
                        }
					}
                }

                return this.sourcesByMixer;
			}
        }
        protected Dictionary<int, SFXEffect> SoundsByID
        {
            get
            {
				if (this.soundsByID == null)
				{
					this.soundsByID = new Dictionary<int, SFXEffect>();

					for (int i = 0; i < this.sounds.Length; i++)
					{
                        // Duplicate IDs keep the first effect. Like the mixer map, this one is
                        // built lazily once.
                        if (!this.soundsByID.ContainsKey(this.sounds[i].ID))
                        {
                            this.soundsByID.Add(this.sounds[i].ID, this.sounds[i]);
                        }
					}
				}

                return soundsByID;
			}
        }

        public GameObject GameObject
        {
            get
            {
                return gameObject;
            }
        }

        public string Description
        {
            get
            {
                return "[Sounds] " + name;
            }
            set
            {
                name = value;
            }
        }

        public List<ISubscriber> Subscribers
        {
            get
            {
                if (this.subscribers == null)
                {
                    this.subscribers = new List<ISubscriber>();
                }

                return this.subscribers;
            }
        }

        public void AddSubscriber(ISubscriber subscriber)
        {
            // Duplicates are ignored, so Event reaches each subscriber once.
            if (this.Subscribers.Contains(subscriber))
            {
                return;
            }

            this.Subscribers.Add(subscriber);
        }

        public void RemoveSubscriber(ISubscriber subscriber)
        {
            this.Subscribers.Remove(subscriber);
        }

        public void Event(Message message, params object[] parameters)
        {
            for (int i = 0; i < this.Subscribers.Count; i++)
            {
                this.Subscribers[i].Reaction(message, parameters);
            }
        }

        private AudioSource GetSource(string name)
        {
			if (this.dynamicSources == null)
			{
				this.dynamicSources = new List<AudioSource> ();
			}

			AudioSource source = null;

			if (this.dynamicSources.Count == 0)
			{
				source = CreateSource(name);
			}
			else
			{
				source = this.dynamicSources[0];

                // A pooled source whose object was destroyed compares equal to null in Unity. It
                // is dropped and the next entry is tried recursively until a live one is found or
                // the pool is empty.
                if (source == null)
                {
                    this.dynamicSources.RemoveAt(0);
                    return GetSource(name);
                }

				// DisableSource parks pooled sources inactive, so they are switched back on here.
				if (!source.gameObject.activeSelf)
				{
					source.gameObject.SetActive(true);
				}

				this.dynamicSources.Remove(source);
			}

			// InitSource later overwrites this with the mixer template's volume.
			source.volume = 1;

			return source;
        }

		/// <summary>
		/// Polls once a second while the source plays, so a finished source can stay out of the
		/// pool for up to a second. A looping source keeps isPlaying true and never comes back.
		/// </summary>
		IEnumerator DisableSource(AudioSource source)
		{
			while (source != null && source.isPlaying)
			{
				yield return new WaitForSeconds(1f);
			}

			if (source != null)
			{
				source.gameObject.SetActive(false);
				// Moving the source back under this object keeps a pooled source from being
				// destroyed along with an object it was parented to while playing.
				source.transform.SetParent(this.transform);
				this.dynamicSources.Add(source);
			}
		}

		private AudioSource CreateSource(string name)
		{
			// New sources start active. They join the pool only when DisableSource returns them.
			AudioSource source = new GameObject (name).AddComponent<AudioSource>();
			source.playOnAwake = false;

			return source;
		}

		public virtual void Reaction(Message message, params object[] parameters)
        {
			switch (message)
			{
				case Message.SoundRequest:
					var key = parameters.Get<int>(0);

					// -1 is skipped silently, without the not-found error.
					if (key == -1)
                    {
                        return;
                    }

                    SFXEffect sound = null;

					if (!this.SoundsByID.TryGetValue(key, out sound))
					{
						Debug.LogError("Sound: " + key + " - not found", this);
						return;
					}

					if (debug)
					{
						Debug.LogError("Play Sound: " + sound.Path, this);
					}

                    AudioMixerSource source = null;

					if (!this.SourcesByMixer.TryGetValue(sound.Mixer, out source))
					{
						Debug.LogError("Source with mixer '" + sound.Mixer + "' - not found", this);
						return;
					}

                    // A false flag plays the clip on the mixer's shared template source, with loop
                    // set to that same false value. A true flag stops that source instead.
                    if (!parameters.Get<bool>(0))
                    {
                        source.Source.loop = parameters.Get<bool>(0);
                        source.Play(sound.Clip);
                    }
                    else
                    {
                        source.Source.Stop();
                    }

					break;
				case Message.OptionChanged:
					var param = parameters.Get<OptionType>(0);
					var value = parameters.Get<float>(0);

					// Every setting whose Parameter matches gets the value, so several settings
					// can share one option.
					for (int i = 0; i < this.settings.Length; i++)
					{
						var setting = this.settings[i];

						if (setting.Parameter == param)
						{
							setting.Set(value);
						}
					}

					break;
				case Message.ProfileLoaded:
					ProfileLoaded();
					break;
			}
         
        }

        public bool IsEmpty
        {
            get
            {
                return false;
            }
        }
        public StaticType StaticType
        {
            get
            {
                return CyreLor.StaticType.Sounds;
            }
        }

        public void SaveInstance()
        {
            // Awake calls this so other code can reach the service through StaticType.Sounds.
            StaticContainer.Set(this.StaticType, this);
        }

        public void DeleteInstance()
        {
            StaticContainer.Set(this.StaticType, null);
        }
        public Transform Container
        {
            get
            {
                // Falls back to this object's transform the first time it is read.
                if (this.container == null)
                {
                    this.container = transform;
                }

                return this.container;
            }
        }
        public void Play(HitType hit, RaycastHit raycastHit)
        {
        }

        public void Play(HitType hit, PhysicMaterial material, Vector3 point)
        {
        }

        public virtual void Play(AudioClip clip, params object[] parameters)
        {
            // Always lets the source return to the pool after it stops. If the clip is null or no
            // template is found, InitSource gives null and nothing plays.
            var source = InitSource(clip, parameters.Get<SoundMixer>(0));
            Play(clip, source, parameters.Get<Vector3>(0), true);
        }

        public virtual AudioClip GetClip(int id)
        {
            SFXEffect sound = null;

			// Unlike Play, an unknown id returns null without logging.
			if (!this.SoundsByID.TryGetValue(id, out sound))
			{
                return null;
            }

            return sound.Clip;
        }

        public virtual AudioSource Play(int id, params object[] parameters)
        {
            SFXEffect sound = null;

			if (!this.SoundsByID.TryGetValue(id, out sound))
			{
				Debug.LogWarning("Sound: " + id + " - not found", this);
				return null;
            }

            // Example: Time 0.5, a play at 10.0 s records 10.0. A request at 10.3 s returns null
            // and keeps 10.0. A request at 10.6 s plays and records 10.6.
            if (sound.Time > 0)
            {
                float t = 0;

                if (times.TryGetValue(id, out t))
                {
                    if ((Time.time - t) < sound.Time)
                    {
                        return null;
                    }
                    else
                    {
                        times[id] = Time.time;
                    }
                }
                else
                {
                    times[id] = Time.time;
                }                
            }

			if (debug)
			{
				Debug.LogError("Play Sound: " + sound.Path, this);
			}

			// A caller-supplied source is used as is. Only pooled sources are reconfigured from
			// the mixer template.
			var audioSource = parameters.Get<UnityEngine.AudioSource>(0);
			// When the bool read from parameters is true, the source is kept out of the pool.
			// SoundContinuousState passes true for looping sounds.
			var disableSource = parameters.Get<bool> (0);

			if (audioSource == null)
			{
                audioSource = InitSource(sound);
            }

			Play(sound.Clip, audioSource, parameters.Get<Vector3>(0), !disableSource);

			return audioSource;
        }

        private void Play(AudioClip clip, AudioSource source, Vector3 position, bool disableSource)
        {
            // InitSource returns null for a null clip, or when neither the mixer nor the None
            // fallback has a template.
            if (source == null)
                return;

            source.clip = clip;
            source.transform.position = position;
            source.Play();
            source.gameObject.SetActive(true);

			if (disableSource)
			{
				StartCoroutine(DisableSource(source));
			}
        }

        private AudioSource InitSource(AudioSource source, SoundMixer soundMixer)
        {
            AudioMixerSource sourceItem = null;

			// Unknown mixers borrow the None template, but the source is still filed under the
			// requested mixer in createdSources. SetSounds only visits mixers that have a
			// template.
			if (!this.SourcesByMixer.TryGetValue(soundMixer, out sourceItem))
			{
				if (debug)
				{
					Debug.LogError("Source with mixer '" + soundMixer + "' - not found", this); ;
				}

				if (!this.SourcesByMixer.TryGetValue(SoundMixer.None, out sourceItem))
				{
					Debug.LogError("Source with mixer 'None' - not found!!!", this);
					return null;
				}
			}

			List<AudioSource> audioSources = null;

			// Pooled sources come back many times, so the Contains check stops one being listed
			// twice under the same mixer.
			if (!createdSources.TryGetValue(soundMixer, out audioSources))
			{
				audioSources = new List<AudioSource>(){ source };
				createdSources.Add(soundMixer, audioSources);
			}
			else if (!audioSources.Contains(source))
			{
				audioSources.Add(source);
			}

            // Copying the template's volume means that while sound is switched off (template
            // volume 0), newly started sources stay silent too. The remaining copies, including
            // the four custom curves, make the template's AudioSource act as a preset for mixing
            // and 3D falloff.
            source.volume = sourceItem.Source.volume;
            source.loop = sourceItem.Source.loop;
            source.outputAudioMixerGroup = sourceItem.Source.outputAudioMixerGroup;
            source.dopplerLevel = sourceItem.Source.dopplerLevel;
            source.spread = sourceItem.Source.spread;
            source.maxDistance = sourceItem.Source.maxDistance;
            source.rolloffMode = sourceItem.Source.rolloffMode;
            source.SetCustomCurve(AudioSourceCurveType.CustomRolloff, sourceItem.Source.GetCustomCurve(AudioSourceCurveType.CustomRolloff));
            source.SetCustomCurve(AudioSourceCurveType.ReverbZoneMix, sourceItem.Source.GetCustomCurve(AudioSourceCurveType.ReverbZoneMix));
            source.SetCustomCurve(AudioSourceCurveType.SpatialBlend, sourceItem.Source.GetCustomCurve(AudioSourceCurveType.SpatialBlend));
            source.SetCustomCurve(AudioSourceCurveType.Spread, sourceItem.Source.GetCustomCurve(AudioSourceCurveType.Spread));
            source.spatialBlend = sourceItem.Source.spatialBlend;

            return source;
        }

        private AudioSource InitSource(AudioClip clip, SoundMixer soundMixer)
        {
            if (clip == null)
                return null;

            // The clip name only names the GameObject when a new source is created. A pooled
            // source keeps its old name.
            var source = this.GetSource(clip.name);
			source = InitSource(source, soundMixer);

            return source;
        }

        private AudioSource InitSource(SFXEffect sound)
        {
            return InitSource(sound.Clip, sound.Mixer);
        }

        private void Awake()
        {
            this.SaveInstance();
            // Kept across scene loads so the registered instance stays valid.
            DontDestroyOnLoad(gameObject);
        }

        private void Start()
        {
			// Listens for UI, options and profile messages, and sends its own events to the UI
			// instance.
			StaticType.UI.AddSubscriber(this);
			StaticType.Options.AddSubscriber (this);
			StaticType.ProfileCommon.AddSubscriber (this);

            this.AddSubscriber(StaticType.UI.Instance());
        }

        private void ProfileLoaded()
        {
            // The sound toggle is only looked up after a profile loads, so until then SetSounds
            // does nothing.
            this.data = ExtensionsBase.GetData<DataBool>(ReferenceType.Bools, dataBoolId);

            if (this.data != null)
			{
                this.data.OnChangedItem += SetSounds;
                SetSounds();
            }
		}

        private void SetSounds()
        {
            if (this.data != null)
            {
                foreach (var source in this.SourcesByMixer)
                {
                    // The toggle is all or nothing. True sets volume 1 and false sets 0, on the
                    // template and every created source for that mixer, replacing any volume
                    // copied from the template.
                    source.Value.Source.volume = this.data.Value ? 1 : 0;

					List<AudioSource> audioSources = null;

					if (createdSources.TryGetValue(source.Key, out audioSources))
					{
						foreach (var item in audioSources)
						{
							// Destroyed sources stay in the lists and are skipped here.
							if (item == null)
								continue;

							item.volume = this.data.Value ? 1 : 0;
						}
					}
                }
            }
        }

        private void OnDestroy()
        {
			StaticType.UI.RemoveSubscriber(this);
			StaticType.Options.RemoveSubscriber (this);

            // Clears the static registration so the container no longer points at this object.
            this.DeleteInstance();
        }
    }
}
