/*
 * Plays groups of positioned sounds keyed by EffectTarget, either on a SoundRequest message or
 * through direct Play calls. The serialized selectors are grouped by target into a dictionary on
 * first use. Each positioner in the group then plays immediately or, after its own delay, through
 * a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class SoundSettingsSimple : MonoBehaviour, ISoundSettings
    {
        [SerializeField]
        private SoundPositioner[] selectors;
        private Dictionary<int, List<SoundPositioner>> dictionary;

        public string Description
        {
            get
            {
                return "[SoundSettingsSimple] " + name;
            }
            set
            {
                name = value;
            }
        }

        public void Reaction(Message message, params object[] parameters)
        {
            switch (message)
            {
                case Message.SoundRequest:
                    // The target is expected as the first parameter.
                    var target = parameters.Get<EffectTarget>(0);

                    Play(target);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The dictionary is built once from selectors on first access, so later changes to the
        /// selectors array are not picked up. Selectors that share a target share one list, kept in
        /// array order.
        /// </summary>
        private Dictionary<int, List<SoundPositioner>> Dictionary
        {
            get
            {
                if (this.dictionary == null)
                {
                    this.dictionary = new Dictionary<int, List<SoundPositioner>>();

                    for (int i = 0; i < this.selectors.Length; i++)
                    {
                        var selector = this.selectors[i];

                        List<SoundPositioner> list = null;

                        if (!this.dictionary.TryGetValue((int)selector.Target, out list))
                        {
                            list = new List<SoundPositioner>();
                            this.dictionary[(int)selector.Target] = list;
                        }

                        list.Add(selector);
                    }                
                }

                return this.dictionary;
            }
        }

        void Start()
        {}

        public void Play(EffectTarget target, Vector3 position)
        {
            List<SoundPositioner> list = null;

            // A target with no selectors is silently ignored.
            if (!this.Dictionary.TryGetValue((int)target, out list))
            {
                return;
            }

            for (int i = 0; i < list.Count; i++)
            {
                // Unlike the single-argument overload, every positioner here goes through the
                // coroutine, even with zero delay.
                StartCoroutine(PlayDelay(list[i], position));
            }        
        }

        public void Play(EffectTarget target)
        {
            List<SoundPositioner> list = null;

			if (!this.Dictionary.TryGetValue((int)target, out list))
			{
                return;
            }
         
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Delay == 0)
                {
                    list[i].Play(transform.position);
                }
                else
                {
                    // The position is read now, so a delayed sound plays where this object was at
                    // call time, not where it is later.
                    StartCoroutine(PlayDelay(list[i], this.transform.position));
                }
            }
        }

		IEnumerator PlayDelay(SoundPositioner positioner, Vector3 position)
		{
			yield return new WaitForSeconds(positioner.Delay);
			positioner.Play(position);
		}

        public void PlayFootStepAudio()
        {
            
        }
    }
}
