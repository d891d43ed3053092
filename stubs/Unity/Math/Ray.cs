// Stand-in for Unity's Ray: an origin and a normalized direction.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "Origin: {0}, Dir: {1}", origin, direction);
    }
}
