/*
 * When the HitPointsSystem on the same object sends Destroy, each listed collider part may break
 * off as a physics body, and on Respawn every part is put back in place. Start makes one empty
 * marker per part, placed under the part's parent at the part's local pose. Restore then uses that
 * marker to return the part to its original parent and pose. The parts and baseTransforms arrays
 * are matched by index, so Start must run before any Respawn is handled.
 */
using UnityEngine;

namespace CyreLor.EFFECTS
{
    public class Detonator : MonoBehaviour, ISubscriber
    {
        [SerializeField] private float probability = 1;

        [SerializeField]
        private Collider[] parts;
        [SerializeField]
        private Transform[] baseTransforms;

        private void Start()
        {
            GetComponent<HitPointsSystem>().AddSubscriber(this);
            // Replaces any serialized value so that the array length always matches parts.
            baseTransforms = new Transform[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                var newversion = new GameObject($"{parts[i].name} Base");
                this.SetParent(newversion.transform, parts[i].transform);
                baseTransforms[i] = newversion.transform;
            }
        }

        /// <summary>
        /// Makes target a sibling of the given transform, under the same parent and at the same
        /// local rotation and position; here the argument named parent is the transform whose pose
        /// is copied.
        /// </summary>
        private void SetParent(Transform target, Transform parent)
        {
            target.SetParent(parent.parent);
            target.localRotation = parent.localRotation;
            target.localPosition = parent.localPosition;
        }

        public string Description { get => name; set => name = value; }

        public void Reaction(Message type, params object[] parameters)
        {
            switch (type)
            {
                case Message.Destroy:
                    Detonate();
                    break;

                case Message.Respawn:
                    Restore();
                    break;
            }
        }

        private void Detonate()
        {
            for (int i = 0; i < parts.Length; i++)
            {
                Detonate(parts[i]);
            }
        }

        private void Restore()
        {
            for (int i = 0; i < parts.Length; i++)
            {
                Restore(parts[i], i);
            }
        }

        private void Detonate(Collider collider)
        {
            // Each part rolls on its own. With probability 1, Random.Range never returns more than
            // 1, so every part flies off; with 0.3, about three parts in ten do.
            if (Random.Range(0f, 1f) > probability) return;
            collider.enabled = true;
            // Moving the part into the effects container stops it following the unit while it
            // tumbles.
            collider.transform.SetParent(this.Instance<IEffects>(StaticType.Effects).Container);
            collider.gameObject.layer = LayerMask.NameToLayer("Parallel");
            var rigidbody = collider.gameObject.AddComponent<Rigidbody>();
            rigidbody.mass = 300;
            // The explosion centre is shifted up to 3 units from this object so the parts scatter
            // differently each time; the explosion radius is 10.
            rigidbody.AddExplosionForce(150000, transform.position + Random.insideUnitSphere * 3, 10);
            rigidbody.AddTorque(Random.insideUnitSphere * 300000, ForceMode.Impulse);
        }

        private void Restore(Collider collider, int index)
        {
            collider.enabled = false;
            // Uses the marker's parent and local pose, which restores the part to where it was
            // before Detonate.
            this.SetParent(collider.transform, baseTransforms[index]);
            Destroy(collider.GetComponent<Rigidbody>());
            collider.gameObject.layer = LayerMask.NameToLayer("Unit_Ally");
        }
    }
}
