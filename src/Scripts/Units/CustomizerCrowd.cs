/*
 * Applies a crowd unit's look to a skinned mesh renderer. SetData stores the unit data and
 * material and applies both, choosing the high- or low-detail mesh from the quality flag, while
 * SetQuality and SetMaterial change one side later. A crown effect is spawned once in Start,
 * parented to the crown root and hidden, and EnableCrown toggles it only when the requested state
 * differs.
 */
using System.Collections.Generic;
using CyreLor.ATTRIBUTES;
using UnityEngine;

namespace CyreLor
{
    public class CustomizerCrowd : MonoBehaviour
    {
        [SerializeField] private SkinnedMeshRenderer renderer;
        [SerializeField] private Transform crownRoot;
        [SerializeField, EffectSelector] private int effectCrownId;
        private bool effectCrownEnabled = false;
        private Transform effectCrown;

        private Dictionary<string, Transform> bonesByName = new Dictionary<string, Transform>();
        private Dictionary<string, Transform[]> bonesBySkinId = new Dictionary<string, Transform[]>();

        Transform[] bones;
        Material material;
        DataUnitCrowd dataUnit;

        Color color;

        bool hq;

        public Transform CrownRoot => crownRoot;

        public Material Material => material;

        /// <summary>
        /// Reads dataUnit, so SetData must have run before the quality is changed; the flag is also
        /// kept for the next Apply.
        /// </summary>
        public void SetQuality(bool hq)
        {
            this.hq = hq;

            if(hq)
            {
                renderer.sharedMesh = dataUnit.Reference.MeshHQ;
            }
            else
            {
                renderer.sharedMesh = dataUnit.Reference.Mesh;
            }
        }

        public void SetData(DataUnitCrowd dataUnit, Material material)
        {
            this.dataUnit = dataUnit;
            this.material = material;

            Apply();
        }

        public void SetMaterial(Material material)
        {
            renderer.material = material;

            // With more than one material slot, every slot gets the same material, e.g. three
            // slots become three references to the given material.
            if (renderer.sharedMaterials.Length > 1)
            {
                var materials = new Material[renderer.sharedMaterials.Length];

                for(int i = 0; i < renderer.sharedMaterials.Length; i++)
                {
                    materials[i] = material;
                }

                renderer.materials = materials;
            }
        }
        
        void Apply()
        {
            // Same slot filling as SetMaterial, except that a single-slot renderer only gets the
            // material through the material property.
            if (renderer.sharedMaterials.Length > 1)
            {
                var materials = new Material[renderer.sharedMaterials.Length];

                for (int i = 0; i < renderer.sharedMaterials.Length; i++)
                {
                    materials[i] = material;
                }

                renderer.materials = materials;
            }
            else
            {
                renderer.material = material;
            }

            if (hq)
            {
                renderer.sharedMesh = dataUnit.Reference.MeshHQ;
            }
            else
            {
                renderer.sharedMesh = dataUnit.Reference.Mesh;
            }
        }

        public void EnableCrown(bool enable)
        {
            // Relies on Start having created effectCrown; repeated calls with the current state
            // return early without touching the effect.
            if(enable == effectCrownEnabled)
            {
                return;
            }

            effectCrownEnabled = enable;

            effectCrown.gameObject.SetActive(enable);
        }

        void Start()
        {
            effectCrown = StaticType.Effects.Instance<IEffects>().Play(effectCrownId, transform.position, Quaternion.identity);
            effectCrown.SetParent(crownRoot);
            effectCrown.localPosition = Vector3.zero;
            effectCrown.localRotation = Quaternion.identity;
            // The effect starts hidden, which matches effectCrownEnabled starting false.
            effectCrown.gameObject.SetActive(false);
        }
    }
}
