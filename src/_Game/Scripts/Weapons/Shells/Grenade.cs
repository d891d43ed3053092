/*
 * Kinematic shell that walks the precomputed trajectory point by point at Speed units per second,
 * turning to face each step. Once it passes the last entry it heads for point.
 */
using UnityEngine;

namespace CyreLor.WEAPONS
{
    /// <summary>
    /// Граната: летит по точкам заранее рассчитанной траектории (BallisticAiming) со скоростью Speed.
    /// </summary>
    public class Grenade : Shell
    {
        private int index;

        public override void Init(Rigidbody rigidbody, Transform target, Vector3 point, Vector3[] trajectory, Settings settings)
        {
            base.Init(rigidbody, target, point, trajectory, settings);
            rigidbody.isKinematic = true;
            // Index 0 is skipped, so the first point the shell moves to is the second one.
            index = 1;
        }

        public override void FixedUpdate()
        {
            var position = rigidbody.transform.position;
            var next = index < trajectory.Length ? trajectory[index] : point;
            var step = (float)settings[SettingName.Speed] * Time.fixedDeltaTime;
            var moved = Vector3.MoveTowards(position, next, step);
            if (moved != position)
            {
                rigidbody.transform.rotation = Quaternion.LookRotation(moved - position);
            }
            rigidbody.MovePosition(moved);
            // The index advances only when the shell lands exactly on the point. MoveTowards lands
            // there when the point is closer than one step, for example 0.3 away with a step of
            // 0.5.
            if (moved == next && index < trajectory.Length)
            {
                index++;
            }
        }
    }
}
