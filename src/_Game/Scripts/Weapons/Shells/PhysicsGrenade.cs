/*
 * Non-kinematic shell that is thrown once in Init at Speed along the first trajectory segment, or
 * straight at the target when there are fewer than two points. Physics moves it from then on, so
 * FixedUpdate is empty.
 */
using UnityEngine;

namespace CyreLor.WEAPONS
{
    /// <summary>
    /// Физическая граната: брошена со скоростью Speed вдоль начала траектории, дальше летит сама.
    /// </summary>
    public class PhysicsGrenade : Shell
    {
        public override void Init(Rigidbody rigidbody, Transform target, Vector3 point, Vector3[] trajectory, Settings settings)
        {
            base.Init(rigidbody, target, point, trajectory, settings);
            var direction = trajectory.Length > 1 ? trajectory[1] - trajectory[0] : TargetPosition - rigidbody.transform.position;
            rigidbody.isKinematic = false;
            rigidbody.velocity = direction.normalized * (float)settings[SettingName.Speed];
        }

        public override void FixedUpdate()
        {
        }
    }
}
