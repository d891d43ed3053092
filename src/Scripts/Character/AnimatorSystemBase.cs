/*
 * Drives a character's Animator speed parameter and turns its model toward an aim point.
 * InitSimple registers it as a subscriber of an animator handler, and Aim reads the model from
 * PController, which must be assigned before Aim is called.
 */
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Аниматор персонажа: скорость бега и поворот модели к точке прицеливания.
    /// </summary>
    public class AnimatorSystemBase : MonoBehaviour, ISubscriber
    {
        [SerializeField] protected Animator animator;
        [SerializeField] protected float rotationSpeed = 10f;

        public PController PController { get; set; }

        public virtual void InitSimple(IAnimatorHandler handler)
        {
            // An Animator assigned in the inspector wins; otherwise the first one found on this
            // object or its children is used.
            if (animator == null)
                animator = GetComponentInChildren<Animator>();
            handler.AddSubscriber(this);
        }

        public virtual void Move(Vector3 movement, float speed)
        {
            if (animator != null)
                animator.SetFloat("Speed", speed);
        }

        public virtual void Aim(Vector3 point)
        {
            Transform model = PController.Model.transform;
            Vector3 direction = point - model.position;
            // Height is dropped so the model only turns around the vertical axis. A zero direction
            // is skipped because LookRotation has no facing for it.
            direction.y = 0;
            if (direction == Vector3.zero)
                return;
            model.rotation = Quaternion.Slerp(model.rotation, Quaternion.LookRotation(direction), Time.deltaTime * rotationSpeed);
        }

        public virtual void Reaction(Message message, params object[] parameters)
        {
        }
    }
}
