/*
 * Holds department config entries and converts each one to and from a string-keyed dictionary.
 * ReferenceDepartments is the collection: CreateItem builds one ReferenceDepartment per
 * dictionary, and Items exposes the stored list as IReference values. Each department round-trips
 * its room reference, enum type, nested Settings and nested upgrade collection under fixed keys
 * that Serialize and Deserealize must share.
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
        [SerializeField] private string roomReference = "";
        [SerializeField] private DepartmentType departmentType;
        [SerializeField] private Settings settings;
        [SerializeField] private ReferenceUpgrades upgrades;
        public string RoomReference => roomReference;

        public ReferenceDepartment(Dictionary<string, object> dictionary) : base(dictionary) { }
        public override Dictionary<string, object> Serialize()
        {
            var result = base.Serialize();
            result["roomReference"] = roomReference;
            // The enum is written as its long value, and Deserealize reads a long and casts it
            // back, so renumbering DepartmentType members changes what stored data means.
            result["departmentType"] = (long)departmentType;
            result["settings"] = settings.Serialize();
            result["upgrades"] = upgrades.Serialize();
            return result;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            roomReference = dictionary.Extract<string>("roomReference");
            departmentType = (DepartmentType)dictionary.Extract<long>("departmentType");
            settings = new Settings(dictionary.Extract<Dictionary<string, object>>("settings"));
            // A new collection is created before it is filled, so the field is replaced rather
            // than merged with any upgrades held before.
            upgrades = new ReferenceUpgrades();
            upgrades.Deserealize(dictionary.Extract<Dictionary<string, object>>("upgrades"));
        }
    }
}
