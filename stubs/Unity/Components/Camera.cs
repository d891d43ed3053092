// Stand-in for UnityEngine.Camera: projection settings and the screen/viewport mappings over Screen; nothing is rendered.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField] private bool m_Orthographic;
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_NearClipPlane = 0.3f;
        [SerializeField] private int m_CullingMask = -1;

        // The first enabled camera on an active object tagged "MainCamera", else the first such camera.
        public static Camera main
        {
            get
            {
                var cameras = FindObjectsOfType<Camera>();
                foreach (var camera in cameras)
                    if (camera.CompareTag("MainCamera"))
                        return camera;
                return cameras.Length > 0 ? cameras[0] : null;
            }
        }

        public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public float nearClipPlane { get => m_NearClipPlane; set => m_NearClipPlane = value; }
        public int cullingMask { get => m_CullingMask; set => m_CullingMask = value; }

        private static float aspect => (float)Screen.width / Screen.height;

        // Half the view's height at one unit in front of the camera (perspective), or half its height in units (orthographic).
        private float halfHeight => m_Orthographic ? m_OrthographicSize : Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);

        // The ray from the camera through a screen point (pixels, origin bottom left), starting on the near plane.
        public Ray ScreenPointToRay(Vector3 position)
        {
            var x = (position.x / Screen.width * 2f - 1f) * halfHeight * aspect;
            var y = (position.y / Screen.height * 2f - 1f) * halfHeight;
            var rotation = transform.rotation;
            if (m_Orthographic)
            {
                var origin = transform.position + rotation * new Vector3(x, y, m_NearClipPlane);
                return new Ray(origin, rotation * Vector3.forward);
            }
            var direction = rotation * new Vector3(x, y, 1f);
            return new Ray(transform.position + direction * m_NearClipPlane, direction);
        }

        // A world point in viewport space: x and y from 0 to 1 across the view, z its distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var depth = m_Orthographic || local.z == 0f ? 1f : local.z;
            var x = local.x / depth / (halfHeight * aspect);
            var y = local.y / depth / halfHeight;
            return new Vector3(x * 0.5f + 0.5f, y * 0.5f + 0.5f, local.z);
        }
    }
}
