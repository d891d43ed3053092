/*
 * Main-camera static behaviour that exposes its camera, its transform, a screen-centre ray and the
 * point that ray hits, and lazily builds a shared levelled root transform. It subscribes to Input
 * and GameManager on Start and unsubscribes on destroy.
 */
using UnityEngine;

namespace CyreLor
{
    public class CameraBehaviour : StaticBehaviour, IMainCamera
    {
        protected static CameraBehaviour instance;

        /// <summary>
        /// Hides Component.transform with a serialized field; Start refuses to subscribe while it
        /// is unassigned, and InitComponents fills it from this object's Transform.
        /// </summary>
        [SerializeField] protected new Transform transform;
        [SerializeField] Camera mainCamera;
        protected Transform root;

        public ICameraEffecter Effecter { get; set; }

        public virtual void SetTarget(Transform target) { }

        public override StaticType StaticType
        {
            get
            {
                return StaticType.MainCamera;
            }
        }

        protected virtual Ray GetRay()
        {
            // Integer division picks the centre pixel, for example (960,540) on a 1920x1080
            // screen.
            Vector3 position = new Vector3(Screen.width / 2, Screen.height / 2);
            return Camera.ScreenPointToRay(position);
        }

        public static Transform Root
        {
            get
            {
                // Root is created on first access as a new object; it copies the camera's
                // rotation, then zeroes the x angle and keeps yaw and roll.
                if (instance.root == null)
                {
                    instance.root = new GameObject("Camera Root").transform;
                    instance.root.rotation = instance.transform.rotation;
                    instance.root.localEulerAngles = 
                        new Vector3(0, instance.root.localEulerAngles.y, instance.root.localEulerAngles.z);
                }
                return instance.root;
            }
        }

        public Camera Camera
        {
            get
            {
                return mainCamera;
            }
        }

        public Ray RayFromCamera
        {
            get
            {
                return GetRay();
            }
        }

        public Vector3 PointFromCamera
        {
            get
            {
                var ray = RayFromCamera;
                RaycastHit hitInfo;
                // A mask of -1 lets the raycast hit every layer within 100 units; a miss returns
                // Vector3.zero, which cannot be told apart from a hit at the origin.
                LayerMask layerMask = -1;

                if (Physics.Raycast(ray, out hitInfo, 100, layerMask))
                    return hitInfo.point;

                return Vector3.zero;
            }
        }

        public Transform Transform
        {
            get
            {
                return transform;
            }
        }

        protected virtual void Start()
        {
            if (transform == null)
            {
                Debug.LogError("SET transform!!!", this);
                return;
            }
            this.AddSubscriber(StaticType.Input);
            this.AddSubscriber(StaticType.GameManager);
        }

        public void InitComponents()
        {
            transform = GetComponent<Transform>();
            mainCamera = GetComponentInChildren<Camera>();
        }

        protected override void OnDestroy()
        {
            // Base cleanup runs first, then both subscriptions added in Start are removed.
            base.OnDestroy();
            this.RemoveSubscriber(StaticType.Input);
            this.RemoveSubscriber(StaticType.GameManager);
        }
    }
}
