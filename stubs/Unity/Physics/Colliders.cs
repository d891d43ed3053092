// Stand-in for Unity's colliders and Collision: their shapes in the world, which the physics (Physics.cs) overlaps and
// casts rays at. A mesh collider stands in as its mesh's bounds, a box given in the data; a wheel has no shape here.
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        // The order of creation, which orders the physics' pairs and ties.
        internal readonly int id;

        public Collider()
        {
            id = Physics.Register(this);
        }

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }

        internal virtual bool GetShape(out Shape shape)
        {
            shape = default;
            return false;
        }

        // The world point of a local one, the world rotation and scale, in one walk up the hierarchy.
        internal void Pose(Vector3 local, out Vector3 point, out Quaternion rotation, out Vector3 scale)
        {
            point = local;
            rotation = Quaternion.identity;
            scale = Vector3.one;
            for (var t = transform; t != null; t = t.parent)
            {
                point = t.localPosition + t.localRotation * Vector3.Scale(t.localScale, point);
                rotation = t.localRotation * rotation;
                scale = Vector3.Scale(t.localScale, scale);
            }
        }

        // A capsule along the direction axis (0 x, 1 y, 2 z; a sphere has none): its core and radius in the world.
        internal Shape Capsule(Vector3 center, float radius, float height, int direction)
        {
            Pose(center, out var c, out var rotation, out var scale);
            float x = Mathf.Abs(scale.x), y = Mathf.Abs(scale.y), z = Mathf.Abs(scale.z);
            var r = radius * (direction == 0 ? Mathf.Max(y, z) : direction == 1 ? Mathf.Max(x, z) : direction == 2 ? Mathf.Max(x, y) : Mathf.Max(x, Mathf.Max(y, z)));
            if (direction < 0)
                return Shape.Core(c, c, r);
            var half = Mathf.Max(height * (direction == 0 ? x : direction == 1 ? y : z) * 0.5f - r, 0f);
            var axis = rotation * (direction == 0 ? Vector3.right : direction == 1 ? Vector3.up : Vector3.forward);
            return Shape.Core(c - axis * half, c + axis * half, r);
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public float radius { get => m_Radius; set => m_Radius = value; }

        internal override bool GetShape(out Shape shape)
        {
            shape = Capsule(m_Center, m_Radius, 0f, -1);
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;
        [SerializeField] private int m_Direction = 1;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public float height { get => m_Height; set => m_Height = value; }

        internal override bool GetShape(out Shape shape)
        {
            shape = Capsule(m_Center, m_Radius, m_Height, m_Direction);
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        internal override bool GetShape(out Shape shape)
        {
            Pose(m_Center, out var center, out var rotation, out var scale);
            var extents = new Vector3(Mathf.Abs(m_Size.x * scale.x), Mathf.Abs(m_Size.y * scale.y), Mathf.Abs(m_Size.z * scale.z)) * 0.5f;
            shape = Shape.Box(center, rotation, extents);
            return true;
        }
    }

    // The mesh is a blank placeholder: its bounds (m_Center, m_Size) stand in for it.
    public class MeshCollider : BoxCollider
    {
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
