/*
 * Secondary camera that is disabled in Awake, registers itself with the camera switcher in Start
 * and unregisters in OnDestroy; Activate switches its Camera component on or off.
 */
using UnityEngine;

namespace CyreLor
{
    public class SimpleCamera : MonoBehaviour, ICamera
    {
        [SerializeField] Camera camera;

        public string Name { get { return this.name; } }

        /// <summary>
        /// Reports false, so this camera never claims to be the main one.
        /// </summary>
        public bool IsMain { get { return false; } }

        public void Activate(bool on)
        {
            Camera.enabled = on;
        }

        public void RegisterInSwitcher()
        {
            var switcher = StaticType.CameraSwitcher.Instance<ICameraSwitcher>();
            switcher.AddCamera(this);
        }

        public void UnRegisterInSwitcher()
        {
            var switcher = StaticType.CameraSwitcher.Instance<ICameraSwitcher>();
            switcher.RemoveCamera(this);
        }

        Camera Camera
        {
            get
            {
                // Resolves the camera lazily from the serialized reference, else a Camera on this
                // object, else a newly added one, so Activate in Awake always has a component to
                // disable.
                if (camera == null)
                {
                    camera = GetComponent<Camera>();
                    if (camera == null)
                        camera = gameObject.AddComponent<Camera>();
                }
                return camera;
            }
        }

        void Awake()
        {
            Activate(false);
        }

        void Start()
        {
            RegisterInSwitcher();
        }

        void OnDisable()
        {
            Debug.Log("Camera " + Name + " disabled!", this);
        }

        void OnDestroy()
        {
            UnRegisterInSwitcher();
        }
    }
}
