using System;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Эффект сервиса Effects: префаб под своим id.
    /// </summary>
    [Serializable]
    public class EffectResource : IResource
    {
        [SerializeField]
        private int id;
        [SerializeField]
        private GameObject prefab;

        public int Id => id;
        public GameObject Prefab => prefab;
    }
}
