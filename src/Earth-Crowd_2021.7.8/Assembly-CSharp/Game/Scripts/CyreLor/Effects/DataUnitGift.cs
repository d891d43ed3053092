/*
 * Pairs a serialized long-data id with a unit-data id and resolves each one to its data object on
 * first access, caching the result.
 */
namespace CyreLor
{
    using System;
    using UnityEngine;

    [Serializable]
    public class DataUnitGift
    {
        [SerializeField]
        private string dataLongId;
        [SerializeField]
        private string dataUnitId;
        private DataLong dataLong;
        private DataUnitCrowd dataUnit;

        public DataUnitGift()
        {
        }

        public DataLong DataLong
        {
            get
            {
                // The lookup runs again on each access while it yields null; once found, the
                // cached object is reused.
                if (dataLong == null)
                {
                    dataLong = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, dataLongId);
                }
                return dataLong;
            }
        }

        public DataUnitCrowd DataUnit
        {
            get
            {
                if (dataUnit == null)
                {
                    dataUnit = ExtensionsBase.GetData<DataUnitCrowd>(ReferenceType.Units, dataUnitId);
                }
                return dataUnit;
            }
        }
    }
}
