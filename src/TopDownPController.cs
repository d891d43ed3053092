/*
 * Top-down player character. Move turns the base class's computed movement into rigidbody velocity
 * on the XZ plane. A separate "interpolator" object carries the visual model and eases toward the
 * physics position. Gravity is switched off. Each frame the animator gets a speed value and an aim
 * point. Start creates the interpolator through its property, because Move uses the field
 * directly. OnDestroy destroys that object, which lives outside this GameObject.
 */
using UnityEngine;

namespace CyreLor
{
    public class TopDownPController : PController, IAnimatorHandler, ISender, ISubscriber
    {
        [SerializeField] private Transform direction;
        [SerializeField] private CharacterController characterController;


        /// <summary>
        /// On first access it gets or adds a CharacterController of height 3, radius 1 and center
        /// 1.5 up. It then turns off the CapsuleCollider, which must exist, and makes the rigidbody
        /// kinematic.
        /// </summary>
        protected CharacterController CharacterController 
        {
            get
            {
                if(characterController == null)
                {
                    characterController = gameObject.GetOrAdd<CharacterController>();
                    characterController.center = Vector3.up * 1.5f;
                    characterController.height = 3f;
                    characterController.radius = 1f;
                    GetComponent<CapsuleCollider>().enabled = false;
                    Rigidbody.isKinematic = true;
                }
                
                return characterController;
            }
        }

        public override bool IsMine 
        { 
            get => isMine; 
            set => isMine = value; 
        }

        protected override void Start()
        {
              if(direction == null && transform != null)
              {
                  direction = transform;
              }

            rigidbody = GetComponent<Rigidbody>();
            // Reading Interpolator here builds it and moves the model under it.
            // interpolatorPosition then starts at the current spot rather than the origin.
            Interpolator.transform.position = gameObject.transform.position;
            interpolatorPosition = interpolator.position;
            
            if(AnimatorSystem != null)
            {
                AnimatorSystem.PController = this;
                AnimatorSystem.InitSimple(this);
            }
            base.Start();
        }

        private void OnDestroy()
        {
            StaticType.Input.RemoveSubscriber(this);
            
            if(interpolator != null)
            {
                Destroy(interpolator.gameObject);
            }
        }

        Vector3 aim;
        bool started = false;
        protected override void Update()
        {
            base.Update();
            float deltaTime = Time.deltaTime;
            Move(deltaTime);
            Gravity(deltaTime);

            float sqrMagniture = GetSqrMagniture(axis);

            // started latches true on the first non-zero input and never goes back.
            if (!started)
            {
                started = sqrMagniture > 0;
            }
            
            // Below minimum speed the animation value is the squared input, capped at 0.4;
            // otherwise it is 1 once started and 0 before. Example: axis (0.5, 0, 0.5) gives 0.5,
            // capped to 0.4.
            animatorSystem.Move(movement, speed.current < speed.min ? Mathf.Min(sqrMagniture, 0.4f) : started ? 1 : 0);

            // The aim point sits one second of velocity ahead on the XZ plane; aim.y stays 0.
            if (GetSqrMagniture(velocity) > 0)
            {
                aim.x = position.x + velocity.x;
                aim.z = position.z + velocity.z;
                animatorSystem.Aim(aim);
            }
        }

        /// <summary>
        /// Squared length on the XZ plane only; y is ignored.
        /// </summary>
        private float GetSqrMagniture(Vector3 vector)
        {
            float x = vector.x;
            float z = vector.z;
            return x*x + z*z;
        }

        /// <summary>
        /// Left empty so no vertical pull is applied; Move also zeroes movement.y.
        /// </summary>
        protected override void Gravity(float deltaTime)
        {
        }

        Transform interpolator;
        Vector3 interpolatorPosition;
        public Transform Interpolator 
        {
            get
            {
                if(interpolator == null)
                {
                    interpolator = new GameObject("interpolator").transform;
                    interpolator.position = gameObject.transform.position;
                    this.Model.transform.SetParent(interpolator, false);
                    this.Model.transform.localPosition = Vector3.zero;
                    if(IsMine)
                    {
                        // Only the local player's interpolator gets a 3.5 radius sphere on the
                        // PlayerObstacle layer.
                        interpolator.gameObject.AddComponent<SphereCollider>().radius = 3.5f;
                        interpolator.gameObject.layer = LayerMask.NameToLayer("PlayerObstacle");
                    }

                }
                return interpolator;
            }
        }

        public override GameObject Model => ColliderInfo.Model;

        protected override void Move(float deltaTime)
        {
            CalculateMovement();
            movement.y = 0;
            rigidbody.velocity = movement;

            // Closes 5*deltaTime of the gap per frame, for example 10% at 0.02 s. LerpUnclamped
            // overshoots if deltaTime passes 0.2.
            interpolatorPosition.x = Mathf.LerpUnclamped(interpolatorPosition.x, position.x, deltaTime * 5);
            interpolatorPosition.z = Mathf.LerpUnclamped(interpolatorPosition.z, position.z, deltaTime * 5);

            interpolator.position = interpolatorPosition;

            velocity.x = movement.x;
            velocity.z = movement.z;
        }
    }
}
