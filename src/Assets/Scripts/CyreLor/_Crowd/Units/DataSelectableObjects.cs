/*
 * Tracks which selectable item in the collection is current and picks random items, preferring
 * ones not already in a scene. Assigning Current sets every item's flag and then calls Send, while
 * reading it returns the first flagged item. The overrides give the base collection its reference
 * type and build items from a dictionary or a reference.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// DataSelectableObjects
    /// </summary>
    public class DataSelectableObjects : DataCollection
    {
        public DataSelectableObject Current
        {
            get
            {
                // Stays null when no item is flagged current.
                DataSelectableObject result = null;
                foreach (DataSelectableObject item in Items)
                {
                    if (item.IsCurrent)
                    {
                        result = item;
                        break;
                    }
                }
                return result;
            }
            set
            {
                foreach (DataSelectableObject item in Items)
                {
                    // Assigning null clears every item's flag.
                    item.SetCurrent(value == item);
                }
                Send();
            }
        }

        public DataSelectableObject GetRandom(List<DataSelectableObject> inScene)
        {
            var unit = (DataSelectableObject)Items.RandomElement();
            // The loop below runs only if some item is outside inScene, so it can end; otherwise
            // the first pick is returned even if it is in the scene.
            bool anyFree = false;
            foreach (DataSelectableObject item in Items)
            {
                if (!inScene.Contains(item))
                {
                    anyFree = true;
                    break;
                }
            }
            while (anyFree && inScene.Contains(unit))
            {
                unit = (DataSelectableObject)Items.RandomElement();
            }
            return unit;
        }

        public DataSelectableObject Random
        {
            get
            {
                return (DataSelectableObject)Items.RandomElement();
            }
        }

        protected override ReferenceType ReferenceType
        {
            get
            {
                return ReferenceType.Selectable;
            }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataSelectableObject(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            // The first argument is the item count as text, so with three items it is "3".
            return new DataSelectableObject(Items.Count.ToString(), reference);
        }
    }
}
