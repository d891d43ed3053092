/*
 * Turns mouse axis messages into a first-person look rotation: Reaction stores the latest Mouse_X
 * and Mouse_Y values, and Update adds them each frame to local Euler angles, clamping pitch.
 */
using UnityEngine;

namespace CyreLor
{
    public class FPCamera : CameraBehaviour
    {
        [SerializeField] Vector2 sensitive = new Vector2(10, 5);

        Vector3 localEuler;
        /// <summary>
        /// Last received mouse values, applied every frame until a new Axis message replaces them.
        /// </summary>
        Vector3 axis;

        protected override void Start()
        {
            base.Start();
            if (transform == null)
            {
                Debug.LogError("SET transform!!!", this);
                return;
            }
            this.AddSubscriber(StaticType.Input);
            Cursor.lockState = CursorLockMode.Confined;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            this.RemoveSubscriber(StaticType.Input);
        }

        public override void Reaction(Message type, params object[] parameters)
        {
            base.Reaction(type, parameters);

            if (type == Message.Axis)
            {
                var axis = parameters.Get<Axis>(0);
                switch (axis)
                {
                    case Axis.Mouse_X: this.axis.x = parameters.Get<float>(0); break;
                    case Axis.Mouse_Y: this.axis.y = parameters.Get<float>(0); break;
                }
            }
        }

        void Update()
        {
            if (transform == null)
                return;

            // Mouse Y is negated: with sensitive.y 5, axis.y 1 and deltaTime 0.02, x drops by 0.1
            // per frame.
            localEuler.x += sensitive.y * -axis.y * Time.deltaTime;
            localEuler.y += sensitive.x * axis.x * Time.deltaTime;

            // Pitch is held within -85 to 85 degrees.
            if (localEuler.x > 85)
                localEuler.x = 85;
            if (localEuler.x < -85)
                localEuler.x = -85f;

            transform.localEulerAngles = localEuler;
        }
    }
}
