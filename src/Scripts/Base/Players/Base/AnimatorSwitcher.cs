/*
 * Sets a weapon class integer on an Animator when a matching message arrives. While enabled, the
 * component is subscribed to the Entities hub. Reaction filters by the configured Message, then
 * starts a coroutine that waits for the Animator to initialize before writing the value. Init can
 * supply the message and parameter name in code and finds the Animator among the children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	public class AnimatorSwitcher : MonoBehaviour, ISubscriber {

        [SerializeField]
        private Message message = Message.None;
        [SerializeField]
        private string weaponParameter = "WeaponClass";
        [SerializeField]
        private Animator animator;

        private Coroutine animatorCoroutine;

		public void Init(Message message, string weaponParameter)
		{
			this.Message = message;
			this.weaponParameter = weaponParameter;

			this.animator = GetComponentInChildren<Animator> ();
		}

		public Message Message
		{
			get
			{
				return message;
			}
			set
			{
				this.message = value;
			}
		}

		public string Description
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}


		public void Reaction(Message message, params object[] parameters)
		{
			if (message != this.message)
				return;

			var weaponClass = parameters.Get<WeaponClass>(0);

			if (weaponClass == WeaponClass.None)
				return;

			// The object is activated first because a coroutine cannot be started on an inactive
			// object.
			gameObject.SetActive(true);

            // Only the latest weapon class is applied; an earlier wait that is still pending is
            // cancelled.
            if (animatorCoroutine != null)
            {
                StopCoroutine(animatorCoroutine);
            }

            animatorCoroutine = StartCoroutine(WaitForAnimator(weaponClass));
		}

        void Start()
        {

        }

		IEnumerator WaitForAnimator(WeaponClass value)
        {
            while(!this.animator.isInitialized)
            {
                yield return null;
            }
			
			yield return null; //Fix the player's hands ( wait after get the animator component )

            ColoredDebug.Log(transform.parent.name + " set WeaponClass: " + value, this, RichColor.Lightblue);

            this.animator.SetInteger(this.weaponParameter, (int)value);            
        }

		void OnEnable()
		{
			StaticType.Entities.AddSubscriber(this);
		}

		void OnDisable()
		{
			StaticType.Entities.RemoveSubscriber(this);
		}
	}
}
