/*
 * Keeps a wheel mesh aligned with its physics wheel. Each frame it copies the collider's world
 * pose onto the visual transform, and SetAngle eases the steer angle toward a clamped target.
 */
using UnityEngine;

namespace CyreLor
{
    public class WheelVisual : MonoBehaviour
    {
        [SerializeField] private WheelCollider wheelCollider;
        [SerializeField] private Transform wheelTransform;
        [SerializeField] private bool forward;

        public bool Forward => forward;

        Vector3 pos;
        Quaternion rot;

        public void SetAngle(float angle, float deltaTime)
        {
            // The target is clamped to ±35 degrees. At deltaTime 0.04 the factor is 0.2, so
            // steering from 0 toward 35 reaches 7 after one call.
            wheelCollider.steerAngle = Mathf.Lerp(wheelCollider.steerAngle, Mathf.Clamp(angle, -35, 35), deltaTime * 5);
        }

        void Start()
        {
            if(wheelCollider == null)
            {
                wheelCollider = GetComponent<WheelCollider>();
            }

            if(wheelTransform == null)
            {
                wheelTransform = transform;
            }
        }

        void Update()
        {
            // Nothing is copied when the visual is the collider's own transform, since the pose
            // would then be written back onto the collider.
            if(wheelCollider == null || wheelTransform == wheelCollider.transform)
            {
                return;
            }

            wheelCollider.GetWorldPose(out pos, out rot);
            wheelTransform.position = pos;
            wheelTransform.rotation = rot;
        }
    }
}
