/*
 * Plays hand animations on a legacy Animation component, chosen by HandsAnimationType. Each
 * AnimationClips entry groups clip names under one type and layer. Start assigns every clip its
 * layer and blends in Idle. An AnimationRequest waits 0.25 seconds and then blends in a random
 * clip of the requested type over 0.3 seconds; types with no entry are ignored. Init takes the
 * Animation from the same GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.WEAPONS
{
    [System.Serializable]
    public class AnimationClips
    {
        [SerializeField]
        private string name = "";
        [SerializeField]
        private HandsAnimationType type = HandsAnimationType.None;
        [SerializeField]
        private int layer;
        [SerializeField]
        private string[] clips;

        public int Layer => layer;
        public HandsAnimationType Type => type;
        public string[] Clips => clips;
    }
    public class HandsAnimation : MonoBehaviour, IAnimatorSubscriber, ISubscriber
    {
        [SerializeField]
        private new Animation animation;

        [SerializeField]
        private AnimationClips[] clips;

        private Dictionary<HandsAnimationType, AnimationClips> clipsDictionary;
        protected Dictionary<HandsAnimationType, AnimationClips> ClipsDictionary
        {
            get
            {
                if (clipsDictionary == null)
                {
                    clipsDictionary = new Dictionary<HandsAnimationType, AnimationClips>();
                    // Built once, on first use, from clips; Dictionary.Add throws if two entries
                    // share the same Type.
                    for (int i = 0; i < clips.Length; i++)
                    {
                        clipsDictionary.Add(clips[i].Type, clips[i]);
                    }
                }
                return clipsDictionary;
            }
        }

        public string Description { get => name; set => name = value; }

        public void Reaction(Message message, params object[] parameters)
        {
            if (message == Message.AnimationRequest)
            {
                // Each request starts its own coroutine, so several quick requests each blend in
                // their clip 0.25 seconds after they arrive.
                StartCoroutine(PlayCoroutine(0.25f, parameters.Get<HandsAnimationType>(0)));
            }
        }

        private void Start()
        {
            for (int i = 0; i < clips.Length; i++)
            {
                for (int j = 0; j < clips[i].Clips.Length; j++)
                {
                    // Puts each clip on its entry's layer so clips from different entries can
                    // blend on separate layers.
                    animation[clips[i].Clips[j]].layer = clips[i].Layer;
                }
            }
            TryPlayAnimation(HandsAnimationType.Idle);
        }

        private IEnumerator PlayCoroutine(float t, HandsAnimationType type)
        {
            yield return new WaitForSeconds(t);
            TryPlayAnimation(type);
        }

        private void TryPlayAnimation(HandsAnimationType type)
        {
            if (!ClipsDictionary.TryGetValue(type, out AnimationClips value))
            {
                return;
            }

            // Fades the chosen clip to full weight over 0.3 seconds.
            animation.Blend(value.Clips.RandomElement(), 1, 0.3f);
        }

        public void Init()
        {
            animation = GetComponent<Animation>();
        }
    }
}
