/*
 * Kinematic shell that, on each physics step, turns toward TargetPosition by Slerp and then moves
 * forward along its new facing at Speed.
 */
using UnityEngine;

namespace CyreLor.WEAPONS
{
    /// <summary>
    /// Ракета: летит вперёд со скоростью Speed и доворачивает на цель с угловой скоростью AngularSpeed.
    /// </summary>
    public class Missile : Shell
    {
        public override void Init(Rigidbody rigidbody, Transform target, Vector3 point, Vector3[] trajectory, Settings settings)
        {
            base.Init(rigidbody, target, point, trajectory, settings);
            rigidbody.isKinematic = true;
        }

        public override void FixedUpdate()
        {
            var transform = rigidbody.transform;
            var direction = TargetPosition - transform.position;
            if (direction != Vector3.zero)
            {
                // Slerp clamps its factor at 1; for example, AngularSpeed 5 with a 0.02 s step
                // turns the shell 0.1 of the remaining angle per step.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), (float)settings[SettingName.AngularSpeed] * Time.fixedDeltaTime);
            }
            rigidbody.MovePosition(transform.position + transform.forward * ((float)settings[SettingName.Speed] * Time.fixedDeltaTime));
        }
    }
}
