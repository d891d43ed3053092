/*
 * Department configs and their collection. The collection exposes its inspector list as IReference
 * items and creates ReferenceDepartment entries from dictionaries. A department adds a room
 * reference, a department type, settings and upgrades as inspector fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг отдела.
    /// </summary>
    [Serializable]
    public class ReferenceDepartments : ReferenceCollection
    {
        [SerializeField] private List<ReferenceDepartment> items;
        public override List<IReference> Items => items.Convert<ReferenceDepartment>();

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceDepartment(dictionary);
        }
    }

    [Serializable]
    public class ReferenceDepartment : Reference
    {
        /// <summary>
        /// None of these four fields is written to or read from the dictionary. Serialize and
        /// Deserealize pass through only the base keys, so these keep their inspector values across
        /// a dictionary round trip.
        /// </summary>
        [SerializeField] private string roomReference = "";
        [SerializeField] private DepartmentType departmentType;
        [SerializeField] private Settings settings;
        [SerializeField] private ReferenceUpgrades upgrades;
        public string RoomReference => roomReference;

        public ReferenceDepartment(Dictionary<string, object> dictionary) : base(dictionary) { }
        public override Dictionary<string, object> Serialize()
        {
            var result = base.Serialize();
            return result;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
        }
    }
}
