/*
 * Collection of member entries for the Members reference type. Me scans the items in order and
 * returns the first one flagged IsMe, or null when none is, and callers such as DataTop.Place
 * check for that null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataMembers : DataCollection
    {
        #region CONSTRUCT
        protected override ReferenceType ReferenceType
        {
            get
            {
                return ReferenceType.Members;
            }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataMember(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataMember(this.Items.Count.ToString(), reference);
        }
        #endregion

        public DataMember Me
        {
            get
            {
                foreach (DataMember member in this.Items)
                {
                    if (member.IsMe)
                    {
                        return member;
                    }
                }
                // An empty collection also yields null.
                return null;
            }
        }
    }
}
