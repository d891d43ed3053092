/*
 * Collection of crowd effect states built against ReferenceType.Effects, with typed wrappers over
 * the base lookups so callers get DataEffectCrowd without casting.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// DataEffectsCrowd
    /// </summary>
    public class DataEffectsCrowd : DataObjectsCrowd
    {
        public DataEffectCrowd Current
        {
            get
            {
                return (DataEffectCrowd)base.Current;
            }
            set
            {
                base.Current = value;
            }
        }

        protected override ReferenceType ReferenceType
        {
            get
            {
                return ReferenceType.Effects;
            }
        }

        public new DataEffectCrowd GetRandom(ObjectGroup group)
        {
            return (DataEffectCrowd)base.GetRandom(group);
        }

        public new DataEffectCrowd GetCurrent(ObjectGroup group)
        {
            return (DataEffectCrowd)base.GetCurrent(group);
        }

        /// <summary>
        /// Rebuilds an item from its saved dictionary; the reference overload below creates fresh
        /// ones.
        /// </summary>
        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataEffectCrowd(dictionary);
        }

        /// <summary>
        /// New items take the current item count as their id, so with three items the next one gets
        /// "3".
        /// </summary>
        protected override Data Create(IReference reference)
        {
            return new DataEffectCrowd(Items.Count.ToString(), reference);
        }
    }
}
