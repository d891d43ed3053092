/*
 * Resizes the character's capsule collider for crouching. At start it subscribes to the animator
 * handler on the same object. When that handler forwards an animation request of the crouch type,
 * the collider switches between the serialized crouch and standing heights and centers.
 */
using UnityEngine;

namespace CyreLor
{
    public class CapsuleController : MonoBehaviour, ISubscriber
    {
        [SerializeField]
        private CapsuleCollider collider;
        [SerializeField]
        private float normalHeight = 1.8f;
        [SerializeField]
        private float crouchHeight = 0.9f;
        [SerializeField]
        private float normalCenterY = 0.9f;
        [SerializeField]
        private float crouchCenterY = 0.45f;

        public string Description
        {
            get
            {
                return "[CapsuleController] " + name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Only AnimationRequest messages whose animation type is Crouch change the collider. The
        /// crouch flag in the parameters picks the crouch pair when true and the standing pair when
        /// false.
        /// </summary>
        public virtual void Reaction(Message message, params object[] parameters)
        {
            if (message == Message.AnimationRequest)
            {
                var animationType = parameters.Get<AnimationType>(0);
                if (animationType == AnimationType.Crouch)
                {
                    var active = parameters.Get<bool>(0);
                    if (active)
                    {
                        collider.height = crouchHeight;
                        // Center is rebuilt on the Y axis alone, so any X or Z offset becomes
                        // zero. With the defaults, a 0.9 tall capsule centred at 0.45 keeps its
                        // bottom at the object's origin, just as 1.8 centred at 0.9 does.
                        collider.center = Vector3.up * crouchCenterY;
                    }
                    else
                    {
                        collider.height = normalHeight;
                        collider.center = Vector3.up * normalCenterY;
                    }
                }
            }
        }

        private void Start()
        {
            // Needs an IAnimatorHandler on the same GameObject. Without one, GetComponent returns
            // null and this call throws, so no crouch messages would arrive.
            GetComponent<IAnimatorHandler>().AddSubscriber(this);
        }
    }
}
