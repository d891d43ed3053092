/*
 * Computes the arc a shell flies from the cannon toward a target, using constant gravity and a
 * fixed launch speed, and writes it as points into the caller's array. GetBallisticTarget picks
 * the horizontal direction and distance, gets a launch angle in radians from GetAngle, then
 * samples the parabola.
 */
using UnityEngine;

namespace CyreLor.WEAPONS
{
    public static class BallisticAiming
    {
        private static float _gravity = 9.8f;
        public static Vector3[] GetBallisticTarget(Vector3 turret, Vector3 cannonForward, Vector3 cannon, Vector3 target, float maxDistance, float maxAngle, float minAngle, int countPoint, Vector3[] points)
        {
            float Dx = Mathf.Sqrt((target.x - cannon.x) * (target.x - cannon.x) + (target.z - cannon.z) * (target.z - cannon.z));
            float Dy = target.y - cannon.y;

            Vector3 direction = new Vector3(target.x - cannon.x, 0, target.z - cannon.z);
            direction.Normalize();
            // When the target is horizontally closer than the cannon sits from the turret, the arc
            // follows the cannon's flattened forward instead.
            if (Dx < Vector3.Distance(cannon, turret))
            {
                direction = cannonForward;
                direction.y = 0;
            }

            // Makes a flat-ground 45° shot, whose range is v²·sin(2θ)/g, land exactly at
            // maxDistance.
            float speedOfShell = Mathf.Sqrt(_gravity * maxDistance);

            // Targets closer than the flat-ground range of minAngle are aimed as if they were at
            // that range.
            float minLength = Mathf.Abs(speedOfShell * speedOfShell * Mathf.Sin(2 * minAngle) / _gravity);
            if (Dx < minLength)
            {
                Dx = minLength;
            }

            float resAngle = GetAngle(Dx, Dy, speedOfShell, minAngle, maxAngle);
            if (Dx > maxDistance)
            {
                resAngle = Mathf.Deg2Rad * 45;
                Dx = maxDistance;
            }

            int pointsCount = countPoint;
            int partCount = pointsCount - 1;
            points[0] = cannon;
            // Example: maxDistance 10 gives v² of 98, and at 45° this is 0.1, so the height is x −
            // 0.1x², which is zero again at x = 10.
            float denominator = _gravity / (2 * speedOfShell * speedOfShell * Mathf.Cos(resAngle) * Mathf.Cos(resAngle));
            for (int i = 1; i < pointsCount; i++)
            {
                // Even steps that end at Dx: 5 points and a Dx of 8 give 2, 4, 6 and 8.
                float curDx = i * Dx / partCount;

                float Dz = curDx * Mathf.Tan(resAngle) - denominator * curDx * curDx;

                Vector3 bombPos = new Vector3(curDx * direction.x, Dz, curDx * direction.z);

                points[i] = cannon + bombPos;
            }

            return points;
        }
        public static float GetAngle(float length, float height, float speed, float minAngle, float maxAngle)
        {
            // The trajectory y = x·t − g·x²(1+t²)/(2v²), with t = tanθ, is rearranged here as a
            // quadratic in t.
            float a = _gravity * length * length;
            float b = -length * (2 * speed * speed);
            float c = a + height * (2 * speed * speed);

            float d = b * b - 4 * a * c;

            float tanAlpha = 0.0f;
            float resAngle;

            // With no real root, tanAlpha stays 0 and the minAngle clamp then raises the angle.
            if (d >= 0)
            {
                tanAlpha = (-b + Mathf.Sqrt(d)) / (2 * a);
            }
            resAngle = Mathf.Atan(tanAlpha);
            // The steeper root is tried first, and the flatter one is used if the steeper angle
            // exceeds maxAngle.
            if (resAngle > maxAngle)
            {
                if (d >= 0)
                {
                    tanAlpha = (-b - Mathf.Sqrt(d)) / (2 * a);
                }
                resAngle = Mathf.Atan(tanAlpha);
            }

            if (resAngle < minAngle)
            {
                resAngle = minAngle;
            }

            return resAngle;
        }
    }
}
