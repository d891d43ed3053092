/*
 * A laser beam that is shown while a WeaponBehavior reports the shot button as Down or held, and
 * hidden otherwise. While it is active, it scrolls the line's texture and casts a ray forward up
 * to 50 units against mask. It places the line's second point and the impact marker at the hit
 * distance along z, or at 50 when nothing is hit.
 */
using UnityEngine;

namespace CyreLor.WEAPONS
{
    public class Beam : MonoBehaviour, ISubscriber
    {
        [SerializeField]
        private LineRenderer line;
        [SerializeField]
        private WeaponBehavior weaponBehavior;
        /// <summary>
        /// Hides the inherited transform. The ray starts from this assigned Transform and points
        /// along its forward.
        /// </summary>
        [SerializeField]
        private Transform transform;
        [SerializeField]
        private Transform impact;
        /// <summary>
        /// A mask of 0 matches no layers, so unless it is set, the beam always reaches the full 50.
        /// </summary>
        [SerializeField]
        private LayerMask mask = 0;
        private Material material;
        private Vector2 offset;
        private float speed = 6;
        private RaycastHit hit;
        private Vector3 position;

        public string Description { get => name; set => name = value; }

        public void Reaction(Message type, params object[] parameters)
        {
            if (type == Message.Button)
            {
                var key = parameters.Get<ButtonKey>(0);
                if (key == ButtonKey.Shot)
                {
                    var mode = parameters.Get<ButtonMode>(0);
                    if (mode == ButtonMode.Down)
                    {
                        Enable(true);
                        return;
                    }
                    if (mode == ButtonMode.Press)
                    {
                        Enable(true);
                        return;
                    }

                    Enable(false);
                }
            }
        }

        private void Start()
        {
            // Renderer.material gives this renderer its own material instance, so the scrolling
            // does not change the shared asset.
            material = line.material;
            if (weaponBehavior != null)
                weaponBehavior.AddSubscriber(this);
            Enable(false);
        }

        private void Update()
        {
            // The offset grows by 6 per second without limit.
            offset.x += speed * Time.deltaTime;
            material.SetTextureOffset("_MainTex", offset);
            Raycast();
        }

        private void Raycast()
        {
            if (Physics.Raycast(transform.position, transform.forward, out hit, 50, mask))
            {
                // Only z is ever set, so x and y stay 0; a hit 12.5 away gives (0,0,12.5).
                position.z = hit.distance;
            }
            else
            {
                position.z = 50;
            }
            line.SetPosition(1, position);
            if (impact != null)
                impact.localPosition = position;
        }

        private void Enable(bool value)
        {
            gameObject.SetActive(value);
        }
    }
}
