/*
 * Collection of crowd unit states built against ReferenceType.Units; besides typed access, it
 * picks random units while avoiding ones already in the scene and finds the neutral unit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// DataUnitsCrowd
    /// </summary>
    public class DataUnitsCrowd : DataObjectsCrowd
    {
        public DataUnitCrowd Current
        {
            get
            {
                return (DataUnitCrowd)base.Current;
            }
            set
            {
                base.Current = value;
            }
        }

        /// <summary>
        /// Re-rolls only while some unit is outside inScene; e.g. with four units and three in the
        /// scene it loops until the fourth comes up. If all are in the scene, the first pick is
        /// returned even though it is a repeat.
        /// </summary>
        public DataUnitCrowd GetRandom(List<DataUnitCrowd> inScene)
        {
            var unit = (DataUnitCrowd)Items.RandomElement();
            var hasFree = HasFree(inScene);
            while (hasFree && inScene.Contains(unit))
            {
                unit = (DataUnitCrowd)Items.RandomElement();
            }
            return unit;
        }

        /// <summary>
        /// True as soon as one item is missing from inScene; an empty collection gives false.
        /// </summary>
        private bool HasFree(List<DataUnitCrowd> inScene)
        {
            foreach (DataUnitCrowd item in Items)
            {
                if (!inScene.Contains(item))
                {
                    return true;
                }
            }
            return false;
        }

        public new DataUnitCrowd Random
        {
            get
            {
                return (DataUnitCrowd)base.Random;
            }
        }

        public DataUnitCrowd Neutral
        {
            get
            {
                DataUnitCrowd result = null;
                // Takes the first neutral unit in item order; later neutral units are not
                // returned.
                foreach (DataUnitCrowd item in Items)
                {
                    if (item.Reference.IsNeutral)
                    {
                        result = item;
                        break;
                    }
                }
                return result;
            }
        }

        protected override ReferenceType ReferenceType
        {
            get
            {
                return ReferenceType.Units;
            }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataUnitCrowd(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataUnitCrowd(Items.Count.ToString(), reference);
        }
    }
}
