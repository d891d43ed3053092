/*
 * Static definition of a crowd unit: meshes and a material assigned in the inspector, a neutral
 * flag, and a skinned renderer set at runtime. Of this class's own fields only isNeutral goes
 * through the dictionary; the meshes and material live only in the serialized fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// ReferenceUnitCrowd
    /// </summary>
    [Serializable]
    public class ReferenceUnitCrowd : ReferenceObjectCrowd
    {
        [SerializeField]
        Mesh mesh;
        [SerializeField]
        Mesh meshHQ;
        [SerializeField]
        Mesh meshNA;
        [SerializeField]
        Material material;

        [SerializeField]
        bool isNeutral;

        /// <summary>
        /// Not serialized; it holds whatever renderer code assigns at runtime.
        /// </summary>
        public SkinnedMeshRenderer Skin { get; set; }

        public Material Material { get { return material; } }

        public Mesh Mesh { get { return mesh; } }

        public Mesh MeshHQ { get { return meshHQ; } }

        public Mesh MeshNA { get { return meshNA; } }

        /// <summary>
        /// Read by DataUnitsCrowd.Neutral to find the neutral unit.
        /// </summary>
        public bool IsNeutral { get { return isNeutral; } }

        public override Dictionary<string, object> Serialize()
        {
            var dictionary = base.Serialize();
            dictionary["isNeutral"] = isNeutral;
            return dictionary;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            isNeutral = dictionary.Extract<bool>("isNeutral");
        }

        public ReferenceUnitCrowd(Dictionary<string, object> dictionary)
                : base(dictionary)
        {
        }
    }
}
