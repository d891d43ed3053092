/*
 * Every third physics tick, casts a ray up to 400 units along origin's forward axis and gives the
 * hit object's renderer transparentMaterial, returning the previously marked renderer to
 * normalMaterial when the hit changes or the ray finds nothing.
 */
namespace CyreLor {
    using UnityEngine;

    public class Transparenter : MonoBehaviour {
        [SerializeField] private Transform origin;
        /// <summary>
        /// A mask value of 0 selects no layers, so the ray hits nothing until a mask is assigned in
        /// the inspector.
        /// </summary>
        [SerializeField] private LayerMask mask = 0;
        [SerializeField] private Material transparentMaterial;
        [SerializeField] private Material normalMaterial;
        RaycastHit hit;
        Renderer transparent;
        int frame;

        private void Start() {
            if (origin == null) {
                origin = transform;
            }
        }

        private void FixedUpdate() {
            frame++;
            if (frame % 3 != 0) {
                return;
            }
            if (Physics.Raycast(origin.position, origin.forward, out hit, 400, mask)) {
                Renderer currentRend = hit.collider.GetComponent<Renderer>();
                if (transparent != currentRend) {
                    if (transparent != null) {
                        // Every restored renderer gets the same normalMaterial, whatever material
                        // it used before.
                        transparent.material = normalMaterial;
                    }
                    transparent = currentRend;
                    transparent.material = transparentMaterial;
                }
            }
            else {
                if (transparent != null) {
                    transparent.material = normalMaterial;
                    transparent = null;
                }
            }
        }
    }

}
