/*
 * Collection of crowd object states grouped by ObjectGroup; every query and SetCurrent look only
 * at items whose reference is non-null and in the asked group, which keeps one current item per
 * group.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// DataObjectsCrowd
    /// </summary>
    public class DataObjectsCrowd : DataSelectableObjects
    {
        public List<DataObjectCrowd> GetItems(ObjectGroup group)
        {
            var result = new List<DataObjectCrowd>();

            foreach (DataObjectCrowd item in Items)
            {
                if (item.Reference != null && item.Reference.ObjectGroup == group)
                {
                    // Inserting at the front reverses order: items A, B, C in the group come back
                    // as C, B, A.
                    result.Insert(0, item);
                }
            }
            return result;
        }

        public DataObjectCrowd GetRandom(ObjectGroup group)
        {
            var result = new List<DataObjectCrowd>();

            foreach (DataObjectCrowd item in Items)
            {
                if (item.Reference != null && item.Reference.ObjectGroup == group)
                {
                    result.Add(item);
                }
            }
            return result.RandomElement();
        }

        public DataObjectCrowd GetCurrent(ObjectGroup group)
        {
            foreach (DataObjectCrowd item in Items)
            {
                if (item.Reference != null && item.Reference.ObjectGroup == group && item.IsCurrent)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Makes the given item current and every other item of its group not current; other groups
        /// are untouched. value and its Reference must be non-null, since its group is read. Each
        /// item sends only when its flag changes, then the collection sends once.
        /// </summary>
        public void SetCurrent(DataObjectCrowd value)
        {
            foreach (DataObjectCrowd item in Items)
            {
                if (item.Reference != null && item.Reference.ObjectGroup == value.Reference.ObjectGroup)
                {
                    item.SetCurrent(value == item);
                }
            }
            Send();
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataObjectCrowd(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            // Id is the item count at creation, e.g. "2" when two items exist.
            return new DataObjectCrowd(Items.Count.ToString(), reference);
        }
    }
}
