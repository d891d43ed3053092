// Stand-in for Unity's Quaternion: rotations with Unity's left-handed conventions (Euler applies Z, then X, then Y).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Euler multiplies the per-axis half-angle rotations as Y * X * Z, eulerAngles reads the
    /// angles back from the normalized rotation's matrix terms, and LookRotation builds that matrix
    /// from the right, up and forward axes. Lerp and Slerp clamp t to [0, 1] and negate b when the
    /// dot product is negative, which takes the shorter path, and Slerp falls back to a normalized
    /// Lerp once the dot exceeds 0.9995.
    /// </summary>
    [Serializable]
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        // Degrees in [0, 360), decomposed in Unity's Z-X-Y order.
        public Vector3 eulerAngles
        {
            get
            {
                var q = Normalize(this);
                var m12 = 2f * (q.y * q.z - q.w * q.x);
                float ex, ey, ez;
                if (m12 < 0.999999f && m12 > -0.999999f)
                {
                    var m02 = 2f * (q.x * q.z + q.w * q.y);
                    var m22 = 1f - 2f * (q.x * q.x + q.y * q.y);
                    var m10 = 2f * (q.x * q.y + q.w * q.z);
                    var m11 = 1f - 2f * (q.x * q.x + q.z * q.z);
                    ex = (float)Math.Asin(-m12);
                    ey = (float)Math.Atan2(m02, m22);
                    ez = (float)Math.Atan2(m10, m11);
                }
                else
                {
                    var m00 = 1f - 2f * (q.y * q.y + q.z * q.z);
                    var m20 = 2f * (q.x * q.z - q.w * q.y);
                    ex = m12 < 0f ? Mathf.PI * 0.5f : -Mathf.PI * 0.5f;
                    ey = (float)Math.Atan2(-m20, m00);
                    ez = 0f;
                }
                return new Vector3(WrapDegrees(ex * Mathf.Rad2Deg), WrapDegrees(ey * Mathf.Rad2Deg), WrapDegrees(ez * Mathf.Rad2Deg));
            }
        }

        private static float WrapDegrees(float angle)
        {
            angle %= 360f;
            if (angle < 0f)
                angle += 360f;
            return angle >= 360f || angle == 0f ? 0f : angle;
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            var hx = x * Mathf.Deg2Rad * 0.5f;
            var hy = y * Mathf.Deg2Rad * 0.5f;
            var hz = z * Mathf.Deg2Rad * 0.5f;
            var qx = new Quaternion((float)Math.Sin(hx), 0f, 0f, (float)Math.Cos(hx));
            var qy = new Quaternion(0f, (float)Math.Sin(hy), 0f, (float)Math.Cos(hy));
            var qz = new Quaternion(0f, 0f, (float)Math.Sin(hz), (float)Math.Cos(hz));
            return qy * qx * qz;
        }

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        public static Quaternion Inverse(Quaternion rotation) => new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);

        // Up is Vector3.up; when forward is parallel to it, the shortest rotation from Vector3.forward is used, as in Unity.
        public static Quaternion LookRotation(Vector3 forward)
        {
            var f = forward.normalized;
            // A zero forward returns identity silently here, while Unity also logs that the
            // viewing vector is zero.
            if (f.sqrMagnitude == 0f)
                return identity;
            var r = Vector3.Cross(Vector3.up, f);
            if (r.sqrMagnitude < 1E-10f)
                return FromForward(f);
            r = r.normalized;
            var u = Vector3.Cross(f, r);
            return FromAxes(r, u, f);
        }

        private static Quaternion FromForward(Vector3 f)
        {
            var dot = f.z;
            if (dot < -0.999999f)
                return new Quaternion(0f, 1f, 0f, 0f);
            var axis = Vector3.Cross(Vector3.forward, f);
            return Normalize(new Quaternion(axis.x, axis.y, axis.z, 1f + dot));
        }

        // Columns of the rotation matrix are the right, up and forward axes.
        private static Quaternion FromAxes(Vector3 r, Vector3 u, Vector3 f)
        {
            float m00 = r.x, m10 = r.y, m20 = r.z;
            float m01 = u.x, m11 = u.y, m21 = u.z;
            float m02 = f.x, m12 = f.y, m22 = f.z;
            var trace = m00 + m11 + m22;
            Quaternion q;
            if (trace > 0f)
            {
                var s = (float)Math.Sqrt(trace + 1f) * 2f;
                q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            else if (m00 > m11 && m00 > m22)
            {
                var s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
                q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            else if (m11 > m22)
            {
                var s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
                q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            else
            {
                var s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
                q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
            }
            return Normalize(q);
        }

        private static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        private static Quaternion Normalize(Quaternion q)
        {
            var mag = (float)Math.Sqrt(Dot(q, q));
            if (mag < Mathf.Epsilon)
                return identity;
            return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            if (Dot(a, b) < 0f)
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            return Normalize(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            var dot = Dot(a, b);
            if (dot < 0f)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            if (dot > 0.9995f)
                return Lerp(a, b, t);
            var theta = (float)Math.Acos(Math.Min(dot, 1f));
            var sinTheta = (float)Math.Sin(theta);
            var wa = (float)Math.Sin((1f - t) * theta) / sinTheta;
            var wb = (float)Math.Sin(t * theta) / sinTheta;
            return Normalize(new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb));
        }

        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            var x2 = rotation.x * 2f;
            var y2 = rotation.y * 2f;
            var z2 = rotation.z * 2f;
            var xx = rotation.x * x2;
            var yy = rotation.y * y2;
            var zz = rotation.z * z2;
            var xy = rotation.x * y2;
            var xz = rotation.x * z2;
            var yz = rotation.y * z2;
            var wx = rotation.w * x2;
            var wy = rotation.w * y2;
            var wz = rotation.w * z2;
            return new Vector3(
                (1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
                (xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
                (xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
    }
}
