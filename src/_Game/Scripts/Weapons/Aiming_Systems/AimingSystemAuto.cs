/*
 * Automatic turret aiming. A PController sets the target with Targetting messages. Each frame, if
 * the target lies within 30 of baseTransform.forward by AngleSigned about axis, obj turns toward
 * it and the target is reported; otherwise obj eases back to its rest rotation and null is
 * reported. Destroy and Respawn from the HitPointsSystem turn the component off and on, which
 * stops or resumes Update. Update does nothing while obj is null, and Init sets obj and
 * baseTransform.
 */
using CyreLor.ATTRIBUTES;
using UnityEngine;

namespace CyreLor.WEAPONS
{
    [AddComponentMenu("CyreLor/Weapons/Aiming-Auto")]
    public class AimingSystemAuto : AimingSystemBase
    {
        /// <summary>
        /// The last target reported to subscribers, so Event fires only when the reported target
        /// changes.
        /// </summary>
        private Transform priorTarget;

        [SerializeField]
        private Transform target;
        [SerializeField]
        private PController controller;
        [SerializeField]
        private WeaponBehavior weaponBehavior;

        public override void Reaction(Message type, params object[] parameters)
        {
            switch (type)
            {
                case Message.Targetting:
                    target = parameters.Get<Transform>(0);
                    break;
                case Message.Destroy:
                    ColoredDebug.Log($"{name} [Reaction on Destroy!]", this, "yellow");
                    enabled = false;
                    break;
                case Message.Respawn:
                    enabled = true;
                    break;
            }
        }

        public void Init(Transform baseTransform)
        {
            this.baseTransform = baseTransform;
            obj = GetComponent<Transform>();
        }

        private void Start()
        {
            if (controller != null)
            {
                controller.AddSubscriber(this);
                controller.GetComponent<HitPointsSystem>().AddSubscriber(this);
            }
            if (weaponBehavior != null)
                this.AddSubscriber(weaponBehavior);
        }

        private void SetTarget(Transform target)
        {
            if (priorTarget == target)
                return;
            priorTarget = target;
            ColoredDebug.Log($"AimingSystem set target: [{priorTarget.GetName()}]", this, "orange");
            Event(Message.Targetting, priorTarget);
        }

        private void Update()
        {
            if (obj == null)
                return;

            if (target != null)
            {
                Vector3 direction = target.position - baseTransform.position;

                // When the target sits exactly at baseTransform, neither branch runs, so obj keeps
                // its rotation and nothing is reported.
                if (direction != Vector3.zero)
                    if (Mathf.Abs(baseTransform.forward.AngleSigned(direction, axis)) < 30)
                    {
                        SetTarget(target);
                        // The Slerp step is deltaTime times speed, about 0.17 of the remaining
                        // turn per frame for speed 10 at 60 fps.
                        obj.rotation = Quaternion.Slerp(obj.rotation, Quaternion.LookRotation(direction), Time.deltaTime * speed);
                    }
                    else
                    {
                        SetTarget(null);
                        obj.localRotation = Quaternion.Slerp(obj.localRotation, Quaternion.identity, Time.deltaTime * speed);
                    }

            }
            else
            {
                SetTarget(null);
                obj.localRotation = Quaternion.Slerp(obj.localRotation, Quaternion.identity, Time.deltaTime * speed);
            }
            // Keeps only the rotation about axis. For example, axis (0,1,0) and local angles
            // (10,45,5) give a dot product of 45, which becomes (0,45,0).
            obj.localEulerAngles = Vector3.Dot(obj.localEulerAngles, axis) * axis;
        }
    }
}
