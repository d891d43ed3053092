/*
 * Registers Animation components and, when the main camera reports a zoom change, switches between
 * running all of them and only every other one. It subscribes to the main camera in Start and
 * unsubscribes in OnDestroy. Turning half off happens only while enableOptimization is set;
 * turning all back on is always allowed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class AnimationOptimization : StaticBehaviour, IAnimationController
    {
        [SerializeField]
        bool enableOptimization = true;
        List<Animation> animations = new List<Animation>();
        bool allAnimationsEnabled = true;

        public override StaticType StaticType { get { return StaticType.AnimationController; } }

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            if (message == Message.ZoomPercent)
            {
                bool value = parameters.Get<bool>(0);
                EnableHalfAnimatons(value);
            }
        }

        void EnableHalfAnimatons(bool value)
        {
            if (!value && !enableOptimization) return;
            // The same value as before returns early, so repeated zoom messages do no work.
            if (allAnimationsEnabled == value) return;
            allAnimationsEnabled = value;
            Debug.LogErrorFormat("Enable all animations: {0}; {1}".FormatString("color:green"), allAnimationsEnabled, animations.Count);
            for (int i = 0; i < animations.Count; i++)
            {
                // With five animations and value false, indices 0, 2 and 4 stay enabled and 1 and
                // 3 stop.
                animations[i].enabled = allAnimationsEnabled || i % 2 == 0;
            }
        }

        void EnableAllAnimations(bool value)
        {
            for (int i = 0; i < animations.Count; i++)
            {
                animations[i].enabled = value;
            }
        }

        void Start()
        {
            ExtensionsBase.AddSubscriber(StaticType.MainCamera, this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ExtensionsBase.RemoveSubscriber(StaticType.MainCamera, this);
        }

        public void AddAnimation(Animation animation)
        {
            animations.Add(animation);

            if (enableOptimization)
            {
                // Uses the count after adding: while half are off, a new animation is enabled when
                // the count becomes even, e.g. the second one added.
                animation.enabled = allAnimationsEnabled || animations.Count % 2 == 0;
            }
        }

        public void AddAnimator(Animator animator)
        {
        }

        public void RemoveAnimation(Animation animation)
        {
            animations.Remove(animation);
        }
    }
}
