// Stand-in for UnityEngine.CharacterController: a capsule moved by Move/SimpleMove; it meets triggers, but nothing blocks it.
namespace UnityEngine
{
    [System.Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public class CharacterController : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;
        private CollisionFlags flags;

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public float radius { get => m_Radius; set => m_Radius = value; }
        public float height { get => m_Height; set => m_Height = value; }

        // Whether the last move touched ground: there is none to touch yet.
        public bool isGrounded => (flags & CollisionFlags.Below) != 0;

        internal override bool GetShape(out Shape shape)
        {
            shape = Capsule(m_Center, m_Radius, m_Height, 1);
            return true;
        }

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            flags = CollisionFlags.None;
            return flags;
        }

        // Moves at speed (per second) along the ground plane; no gravity is applied while nothing can stop a fall.
        public bool SimpleMove(Vector3 speed)
        {
            Move(new Vector3(speed.x, 0f, speed.z) * Time.deltaTime);
            return isGrounded;
        }
    }
}
