/*
 * Plays the output sound event at once but pauses the source it returns. A static coroutine then
 * resumes that source after a random wait taken from delay, so the caller gets the source before
 * it becomes audible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	[CreateAssetMenu(menuName = "Sound Node/Delay", order = 101)]
	public class SoundEventDelay : SoundEventSimple
	{
        [SerializeField]
        private MinMaxRandomize delay = new MinMaxRandomize(0.05f, 0.1f);

        /// <summary>
        /// Only the most recent source is kept. If Play is called twice before a delay ends, both
        /// coroutines resume the newer source.
        /// </summary>
        private AudioSource source;

		public override AudioSource Play(params object[] parameters)
		{
			if (output == null)
			{
				Debug.LogError(name + " sound event is null!", this);
				return null;
			}

			this.source = output.Play(parameters);
			if (this.source != null)
				this.source.Pause();

			StaticType.Coroutines.Instance<ICoroutines>().StartStaticCoroutine(this, Delay(delay.Random));

			return source;
		}

		IEnumerator Delay(float time, params object[] parameters)
		{
			yield return new WaitForSeconds(time);

			if (source != null)
			{
				source.Play();
			}
		}
	}
}
