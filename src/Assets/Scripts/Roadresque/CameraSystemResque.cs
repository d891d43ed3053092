/*
 * Moves this rig smoothly toward a point ahead of a followed transform, and each frame turns the
 * child camera toward a look target or back to its starting rotation. A coroutine slides the
 * camera's local Z between zero and a set depth. A new zoom request cancels any zoom still
 * running, so only one zoom drives the camera at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.ROADRESQUE
{
    public class CameraSystemResque : StaticBehaviour, IMainCamera
    {
        [SerializeField] private Transform target;
        [SerializeField] private float speed = 10f;
        [SerializeField] private float offset = 3f;

        [SerializeField] private float zoomZ = -10;

        [SerializeField] private float zoomTime = 3f;
        [SerializeField] private Quaternion defaultRotation;

        [SerializeField] private Transform lookTarget;
        [SerializeField] private Camera camera;

        public ICameraEffecter Effecter => null;

        public Camera Camera => camera;

        public Transform Transform => transform;

        public Vector3 PointFromCamera => Vector3.zero;

        private Coroutine zoomCoroutine;

        public override StaticType StaticType => StaticType.MainCamera;

        public void SetTarget(Transform target)
        {
            this.target = target;
        }

        /// <summary>
        /// Jumps straight to the full zoom depth, which is the same end point that a reversed
        /// SetZoom slides toward.
        /// </summary>
        public void StartZoom()
        {
            Vector3 temp = new Vector3(0, 0, zoomZ);
            camera.transform.localPosition = temp;
        }
        public void SetZoom(bool reverse)
        {
            if (zoomCoroutine != null)
            {
                StopCoroutine(zoomCoroutine);
            }
            zoomCoroutine = StartCoroutine(ZoomCoroutine(zoomTime, zoomZ, reverse));
        }
        /// <summary>
        /// A forward run slides Z from the given depth toward zero, and a reversed run slides it
        /// from zero toward that depth; with time 3 and z -10, Z is -5 after 1.5 s in either
        /// direction.
        /// </summary>
        IEnumerator ZoomCoroutine(float time, float z, bool reverce)
        {
            float startTime = time;
            float startZ = z;
            Vector3 temp = new Vector3(0, 0, z);
            while (time > 0)
            {
                time -= Time.deltaTime;
                float pos = reverce ? 1 - (time / startTime) : time / startTime;
                z = pos * startZ;
                temp.z = z;
                camera.transform.localPosition = temp;
                yield return null;
            }
        }
        public void SetLook(Transform target)
        {
            lookTarget = target;
        }

        private void Start()
        {
            // Captured once, in world space, so that clearing the look target turns the camera
            // back to how it started; any serialized value is overwritten here.
            defaultRotation = camera.transform.rotation;
        }

        // Update is called once per frame
        private void Update()
        {
            if (target == null)
            {
                return;
            }
            // Covering a time-scaled fraction of the gap each frame gives easing; with speed 10 at
            // 60 fps, about one sixth of the remaining distance is covered per frame.
            transform.position = Vector3.Lerp(transform.position, target.position + target.forward * offset, Time.deltaTime * speed);

            camera.transform.rotation = Quaternion.Lerp(camera.transform.rotation, lookTarget == null ? defaultRotation : Quaternion.LookRotation(lookTarget.position - camera.transform.position), Time.deltaTime);

        }

    }
}
