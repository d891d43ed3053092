/*
 * Lowers or resets a curtain in response to timer and game-phase messages from the Master channel.
 * With an Animator, it sets the integer "State" to 1 to play and to 0 to restore. Without one,
 * Play waits 1 second and then moves the curtain down until it has travelled distance, and Restore
 * snaps it back to the position recorded in Start. It subscribes in Start and unsubscribes in
 * OnDestroy.
 */
using CyreLor.ATTRIBUTES;
using System.Collections;
using UnityEngine;

namespace CyreLor.Duel
{
    public class Curtain : MonoBehaviour, ISubscriber
    {
        [SerializeField] private float preDelay = 3;

        [Header("Animator system")]
        [SerializeField]
        private Animator animator;
        [SerializeField]
        private Vector3 startPosition;


        [Header("Old system")]
        [SerializeField]
        private float speed = 5f;
        [SerializeField]
        private float distance = 10;

        /// <summary>
        /// Hides the inherited transform property. It is set in Start and used by Restore and the
        /// fall coroutine.
        /// </summary>
        private Transform transform;

        public string Description { get => name; set => name = value; }

        public void Reaction(Message type, params object[] parameters)

        {
            switch (type)
            {
                case Message.Timer:
                    // Plays once the float value drops below preDelay, but only if the int value
                    // equals WaitingForStart. For example, with preDelay 3, a value of 2.5 gives
                    // 2.5 - 3 < 0. Every Timer message that matches calls Play again.
                    if (parameters.Get<float>(0) - preDelay < 0 && parameters.Get<int>(0) == (int)GamePhase.WaitingForStart)
                    {
                        Play();
                    }
                    break;

                case Message.GamePhase:
                    switch ((GamePhase)parameters.Get<int>(0))
                    {
                        case GamePhase.Game:
                            Play();
                            break;

                        case GamePhase.WaitingForStart:
                            Restore();
                            break;
                    }
                    break;
            }
        }
        private void Start()
        {
            transform = GetComponent<Transform>();
            // Overwrites the serialized startPosition with the world position at Start, which is
            // the point the non-animated Restore returns to.
            startPosition = transform.position;
            this.AddSubscriber(StaticType.Master, this);
        }

        private void Play()
        {
            if (animator == null)
            {
                Fall();
                return;
            }
            animator.SetInteger("State", 1);
        }

        private void Restore()
        {
            if (animator == null)
            {
                transform.position = startPosition;
                return;
            }
            animator.SetInteger("State", 0);
        }

        public void Fall()
        {
            StartCoroutine(FallRoutine());
        }

        private void OnDestroy()
        {
            this.RemoveSubscriber(StaticType.Master, this);
        }
        private IEnumerator FallRoutine()
        {
            yield return new WaitForSeconds(1f);
            // This local copy shadows the field, so the fall distance is counted from where the
            // fall begins, not from the restore point.
            var startPosition = transform.position;
            // With distance 10 and speed 5, the curtain moves for about 2 seconds.
            while (Vector3.Distance(transform.position, startPosition) < distance)
            {
                // Translate uses the object's own space by default, so "down" follows the
                // curtain's rotation.
                transform.Translate(Vector3.down * Time.deltaTime * speed);
                yield return null;
            }
        }
    }
}
