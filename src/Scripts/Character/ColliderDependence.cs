/*
 * Pairs a body-part collider with a damage multiplier and derives the body part from the stored
 * name.
 */
using System;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Коллайдер части тела и множитель урона по нему; тип части - по имени коллайдера.
    /// </summary>
    [Serializable]
    public class ColliderDependence
    {
        [SerializeField]
        private string name;
        [SerializeField]
        private Collider collider;
        [SerializeField]
        private float damageFactor = 1f;

        public ColliderDependence(string name, Collider collider, float damageFactor)
        {
            this.name = name;
            this.collider = collider;
            this.damageFactor = damageFactor;
        }

        public Collider Collider => collider;

        public float DamageFactor => damageFactor;

        /// <summary>
        /// Parses the name as a ColliderType, so "Head" gives Head; a name that matches no member
        /// falls back to Body.
        /// </summary>
        public ColliderType Type => Enum.TryParse(name, out ColliderType type) ? type : ColliderType.Body;
    }
}
