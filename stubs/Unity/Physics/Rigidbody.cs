// Stand-in for UnityEngine.Rigidbody: its velocity moves it at each physics step unless it is kinematic (Physics.cs);
// its drag slows it as PhysX damps it; no gravity, no pushing apart, no rotation.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum RigidbodyInterpolation
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2
    }

    public class Rigidbody : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private RigidbodyConstraints m_Constraints;
        [SerializeField] private RigidbodyInterpolation m_Interpolate;
        [SerializeField] private float m_Drag;
        private Vector3 m_Velocity;

        public Rigidbody()
        {
            Physics.Register(this);
        }

        public float mass { get => m_Mass; set => m_Mass = Mathf.Max(value, 1e-7f); }
        public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
        public RigidbodyConstraints constraints { get => m_Constraints; set => m_Constraints = value; }
        public RigidbodyInterpolation interpolation { get => m_Interpolate; set => m_Interpolate = value; }
        public Vector3 velocity { get => m_Velocity; set => m_Velocity = value; }

        // One physics step of its velocity, damped by its drag first, but along the frozen axes.
        internal void Step(float deltaTime)
        {
            if (m_Drag > 0f)
                m_Velocity *= 1f / (1f + m_Drag * deltaTime);
            var motion = m_Velocity * deltaTime;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionX) != 0)
                motion.x = 0f;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionY) != 0)
                motion.y = 0f;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionZ) != 0)
                motion.z = 0f;
            if (motion != Vector3.zero)
                transform.position += motion;
        }

        // Moves the body there at once (Unity does it at the next physics step).
        public void MovePosition(Vector3 position) => transform.position = position;

        // As a Force over one physics step: pushes the body away from the explosion, less with distance; none beyond radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            if (m_IsKinematic)
                return;
            var offset = transform.position - explosionPosition;
            var distance = offset.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius)
                return;
            var falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            var direction = distance > 0f ? offset / distance : Vector3.up;
            m_Velocity += direction * (explosionForce * falloff * Time.fixedDeltaTime / m_Mass);
        }

        // No rotation is simulated headless: the torque has nothing to turn.
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
        }
    }
}
