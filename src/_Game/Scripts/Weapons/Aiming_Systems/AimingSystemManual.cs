/*
 * Points obj along stick input. Axis messages from the Input channel fill axisInput.x or
 * axisInput.z with the negated value, depending on which configured axis they match. Update turns
 * obj.forward toward that vector.
 */
using CyreLor.ATTRIBUTES;
using UnityEngine;

namespace CyreLor.WEAPONS
{
    [AddComponentMenu("CyreLor/Weapons/Aiming-Manual")]
    public class AimingSystemManual : AimingSystemBase
    {
        [SerializeField]
        private Axis xAxis;
        [SerializeField]
        private Axis yAxis = Axis.Vertical;
        [SerializeField]
        private Vector3 axisInput;

        public override void Reaction(Message message, params object[] parameters)
        {
            if (message == Message.Axis)
            {
                var axis = parameters.Get<Axis>(0);
                // If xAxis and yAxis are set the same, only the x branch ever runs.
                if (axis == xAxis)
                {
                    // The value is negated; for example, 0.5 on xAxis gives x = -0.5.
                    axisInput.x = -parameters.Get<float>(0);
                }
                else if (axis == yAxis)
                {
                    axisInput.z = -parameters.Get<float>(0);
                }
            }
        }

        private void Start()
        {
            this.AddSubscriber(StaticType.Input, this);
        }

        private void OnDestroy()
        {
            this.RemoveSubscriber(StaticType.Input, this);
        }

        private void Update()
        {
            obj.forward = Vector3.Slerp(obj.forward, axisInput, Time.deltaTime * speed);
        }
    }
}
