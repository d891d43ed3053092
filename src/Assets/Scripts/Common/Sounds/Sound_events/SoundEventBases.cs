/*
 * Builds sound behaviour from ScriptableObject nodes chained in assets, where each Play passes the
 * caller's parameters down and returns the resulting AudioSource or null. Single-output nodes
 * forward to output and then adjust the returned source (loop, mixer group, pitch, volume, parent
 * transform, repetition). Other single-output nodes decide whether to forward at all, by listener
 * distance or by probability. Container nodes pick one child per call: in sequence, at random
 * while avoiding recent picks, or by a string id. A null from any node passes straight back up,
 * and the adjusting nodes check for it before touching the source.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Serialization;

namespace CyreLor
{
	public abstract class SoundEventBase : ScriptableObject
	{
		[HideInInspector] public SoundEventBase input;

		public abstract AudioSource Play(params object[] parameters);

		private void Awake()
		{
			this.input = this;
		}
	}

	public abstract class SoundEventSimple : SoundEventBase
	{
	    [FormerlySerializedAs("soundEventBase")]
	    public SoundEventBase output;
	}

	[CreateAssetMenu(menuName = "Sound Node/Sequence Container", order = 301)]
	public class SoundEventList : SoundEventBase
	{
		[SerializeField] protected List<SoundEventBase> events;

		/// <summary>
		/// Position of the next child to play. It is kept on the asset and so shared by every
		/// caller; with three events, successive calls play 0, 1, 2, 0.
		/// </summary>
		private int index = 0;

		public override AudioSource Play(params object[] parameters)
		{
			if (events == null || events.Count == 0)
			{
				Debug.LogError(this.name + " events is null!", this);
				return null;
			}

			// Wraps before indexing, which also covers a list that was shortened since the last
			// call.
			if (this.index >= this.events.Count)
				this.index = 0;

			var result = this.events[this.index].Play(parameters);
			this.index++;

			return result;
		}
	}

	[CreateAssetMenuAttribute(menuName = "Sound Node/Random Container", order = 302)]
	public class SoundEventRandomList : SoundEventList
	{
		[SerializeField]
		private int uniqueRandomElementsCount = 1;

		/// <summary>
		/// Most recent picks, oldest first, which the next pick must avoid.
		/// </summary>
		private List<SoundEventBase> denyEvents = new List<SoundEventBase>();

		public override AudioSource Play(params object[] parameters)
		{
			if (events == null || events.Count == 0)
			{
				Debug.LogError(this.name + " events is null!", this);
				return null;
			}

			return GetTrueRandom().Play(parameters);
		}

		private SoundEventBase GetTrueRandom()
		{
			// The cap is min(uniqueRandomElementsCount, events.Count), and dropping the oldest
			// entry at the cap keeps fewer excluded entries than events, so the retry loop can
			// finish. With 4 events and a count of 2, one previous pick stays excluded and no
			// sound plays twice in a row; a count of 1 empties the list each time and allows
			// repeats.
			if (this.denyEvents.Count >= Mathf.Min(this.uniqueRandomElementsCount, this.events.Count))
			{
				this.denyEvents.RemoveAt(0);
			}

			SoundEventBase result = this.events.RandomElement();
			// Rejection sampling: draws again until the pick is not excluded.
			while (this.denyEvents.Contains(result))
			{
				result = this.events.RandomElement();
			}

			this.denyEvents.Add(result);

			return result;
		}
	}

	[Serializable]
	public class SoundEventSetting
	{
		[SerializeField]
	    [Header("Звуковое событие")]
		private SoundEventBase soundEvent;

		[SerializeField]
	    [Header("id - для кода")]
		private string id = "";

		public string Id
		{
			get
			{
				return this.id;
			}
		}

		public AudioSource Play(params object[] parameters)
		{
			return this.soundEvent.Play(parameters);
		}
	}

	[CreateAssetMenuAttribute(menuName = "Sound Node/Events Kit", order = 701)]
	public class SoundEventsContainer : SoundEventBase
	{
		[SerializeField]
		private List<SoundEventSetting> settingsList;
		/// <summary>
		/// Lookup by id, built once from settingsList on first access; a duplicate id keeps the
		/// later entry.
		/// </summary>
		private Dictionary<string, SoundEventSetting> settings;

		private Dictionary<string, SoundEventSetting> Settings
		{
			get
			{
				if (this.settings == null)
				{
					this.settings = new Dictionary<string, SoundEventSetting>();
					foreach (SoundEventSetting setting in this.settingsList)
					{
						this.settings[setting.Id] = setting;
					}
				}

				return this.settings;
			}
		}

		public AudioSource Play(string id, params object[] parameters)
		{
			SoundEventSetting setting = null;
			if (this.Settings.TryGetValue(id, out setting))
			{
				return setting.Play(parameters);
			}
			else
			{
				Debug.LogErrorFormat(this, "{0} event '{1}' is not found!", this.name, id);
				return null;
			}
		}

		public override AudioSource Play(params object[] parameters)
		{
			// The id is read from the parameters, and the full array, id included, goes to the
			// chosen event.
			string id = parameters.Get<string>(0);
			return this.Play(id, parameters);
		}
	}

	[CreateAssetMenuAttribute(menuName = "Sound Node/Listener Distance", order = 201)]
	public class SoundEventListenerDistance : SoundEventSimple
	{
		[SerializeField]
		private float distance = 50;

		/// <summary>
		/// First AudioListener found in the scene, cached until that listener is destroyed.
		/// </summary>
		private AudioListener listener;

		public override AudioSource Play(params object[] parameters)
		{
			if (this.listener == null)
			{
				listener = FindObjectOfType<AudioListener>();
			}

			if (this.listener == null)
			{
				Debug.LogError(this.name + " listener is null!", this);
				return null;
			}

			// Parameters must hold the sound's world position. Beyond distance, 50 by default,
			// nothing plays and nothing is logged; a sound 60 units away returns null.
			if (Vector3.Distance(parameters.Get<Vector3>(0), this.listener.transform.position) > this.distance)
			{
				return null;
			}

			return this.output.Play(parameters);
		}
	}

	[CreateAssetMenuAttribute(menuName = "Sound Node/Loop", order = 202)]
	public class SoundEventLoop : SoundEventSimple
	{
		public override AudioSource Play(params object[] parameters)
		{
			var source = this.output.Play(parameters);

			if (source != null)
			{
				source.loop = true;
			}

			return source;
		}
	}

	[CreateAssetMenuAttribute(menuName = "Sound Node/Mixer", order = 205)]
	public class SoundEventMixer : SoundEventSimple
	{
		[SerializeField]
		private AudioMixerGroup audioMixerGroup;

		public override AudioSource Play(params object[] parameters)
		{
			var source = this.output.Play(parameters);
			if (source != null) source.outputAudioMixerGroup = this.audioMixerGroup;

			return source;
		}
	}

	[CreateAssetMenuAttribute(menuName = "Sound Node/Play", order = 1)]
	public class SoundEventPlay : SoundEventSimple
	{
		public override AudioSource Play(params object[] parameters)
		{
			return this.output.Play(parameters);
		}
	}

	[CreateAssetMenuAttribute(menuName = "Sound Node/Repeater", order = 203)]
	public class SoundEventRepeater : SoundEventSimple
	{
		public override AudioSource Play(params object[] parameters)
		{
			AudioSource source = this.output.Play(parameters);
			// Runs on the shared coroutine runner rather than on this asset; only the first source
			// is returned to the caller.
			StaticType.Coroutines.Instance<ICoroutines>().StartStaticCoroutine(this, Repeat(source, parameters));
			return source;
		}

		private IEnumerator Repeat(AudioSource source, params object[] parameters)
		{
			while (true)
			{
				// Replays after each clip length, with no limit on repeats, until output returns
				// null or a source without a clip.
				if (source == null || source.clip == null)
				{
					break;
				}

				yield return new WaitForSeconds(source.clip.length);

				source = this.output.Play(parameters);
			}
		}
	}

	[CreateAssetMenuAttribute(menuName = "Sound Node/Transform Binging", order = 204)]
	public class SoundEventTranform : SoundEventSimple
	{
		public override AudioSource Play(params object[] parameters)
		{
			AudioSource source = this.output.Play(parameters);

			if (source == null) return null;
			// Parameters must supply the parent transform; zeroing the local position makes the
			// source sit on that transform and follow it.
			source.transform.SetParent(parameters.Get<Transform>(0));
			source.transform.localPosition = Vector3.zero;

			return source;
		}
	}

	[CreateAssetMenuAttribute(menuName = "Sound Node/Probability", order = 103)]
	public class SoundEventProbability : SoundEventSimple
	{
		[SerializeField]
		private float probability = 1f;

		public override AudioSource Play(params object[] parameters)
		{
			if (output == null)
			{
				Debug.LogError(this.name + " sound event is null!", this);
				return null;
			}

			// Range over floats includes both ends, so a probability of 1 always plays and 0.3
			// plays about three times in ten.
			if (UnityEngine.Random.Range(0.0f, 1.0f) <= probability)
			{
				return output.Play(parameters);
			}

			return null;
		}
	}

	[Serializable]
	public class MinMaxRandomize
	{
		[SerializeField]
		private float min = 0;

		[SerializeField]
		private float max = 1;

		public MinMaxRandomize() { }

		public MinMaxRandomize(float min, float max)
		{
			this.min = min;
			this.max = max;
		}

		public float Random
		{
			get
			{
				// Gives a fresh value on every read, with both bounds included.
				return UnityEngine.Random.Range(this.min, this.max);
			}
		}
	}

	[CreateAssetMenuAttribute(menuName = "Sound Node/Pitch", order = 51)]
	public class SoundEventRandomPitch : SoundEventSimple
	{
		[SerializeField]
		private MinMaxRandomize pitch = new MinMaxRandomize(0.95f, 1.05f);

		public override AudioSource Play(params object[] parameters)
		{
			AudioSource source = this.output.Play(parameters);
			// The default range of 0.95–1.05 varies pitch by up to five percent either way.
			if (source != null) source.pitch = this.pitch.Random;

			return source;
		}
	}

	[CreateAssetMenuAttribute(menuName = "Sound Node/Volume", order = 52)]
	public class SoundEventVolume : SoundEventSimple
	{
		[SerializeField]
		private MinMaxRandomize volume = new MinMaxRandomize(0.9f, 1f);

		public override AudioSource Play(params object[] parameters)
		{
			AudioSource source = this.output.Play(parameters);
			// The default range of 0.9–1 can only lower volume, by up to ten percent.
			if (source != null) source.volume = this.volume.Random;

			return source;
		}
	}
}
