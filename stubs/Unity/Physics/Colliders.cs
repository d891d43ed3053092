// Stand-in for Unity's colliders and Collision: their shapes as inspector state; nothing collides yet (physics is plain).
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public float radius { get => m_Radius; set => m_Radius = value; }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public float height { get => m_Height; set => m_Height = value; }
    }

    public class WheelCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        private float steer;

        public float steerAngle { get => steer; set => steer = value; }

        // The wheel's pose in the world: headless there is no suspension or spin, so it is the wheel's own transform.
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.TransformPoint(m_Center);
            quat = transform.rotation;
        }
    }

    public class Collision
    {
        internal Collider m_Collider;

        public Collider collider => m_Collider;
    }
}
