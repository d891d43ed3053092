/*
 * Collection of weapon entries for the Weapons reference type. It exposes a random entry's
 * reference, and the reference of the first entry flagged Used, or null when no entry is flagged.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataWeapons : DataCollection
    {
        #region CONSTRUCT
        protected override ReferenceType ReferenceType
        {
            get
            {
                return ReferenceType.Weapons;
            }
        }
        #endregion

        public IWeaponEntity Random
        {
            get
            {
                // The reference is cast to IWeaponEntity with a hard cast, so a reference of
                // another type throws InvalidCastException.
                return (IWeaponEntity)this.Items.RandomElement().Reference;
            }
        }

        public IWeaponEntity Current
        {
            get
            {
                foreach (DataWeapon weapon in this.Items)
                {
                    if (weapon.Used)
                    {
                        // Scanning stops at the first used weapon in item order.
                        return weapon.Reference;
                    }
                }
                return null;
            }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataWeapon(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataWeapon(this.Items.Count.ToString(), reference);
        }
    }
}
