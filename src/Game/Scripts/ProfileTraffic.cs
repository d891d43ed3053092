/*
 * Extends the base profile with level and traffic-unit data collections. They are added to the
 * collection list and returned by GetDatas for the Scenes and Units types. On save they are
 * written under the "levels" and "units" keys and on load read back from the same keys. After
 * loading, any change to the level collection triggers an immediate save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.TRAFFIC
{
    public class ProfileTraffic : ProfileBase
    {
        private DataLevels levels = new DataLevels();
        private DataUnitsTraffic units = new DataUnitsTraffic();

        protected override List<DataCollection> GetCollections()
        {
            List<DataCollection> collections = base.GetCollections();
            collections.Add(levels);
            collections.Add(units);
            return collections;
        }

        public override T GetDatas<T>(ReferenceType type)
        {
            switch (type)
            {
                case ReferenceType.Scenes:
                    // The as cast yields null when T is not the collection's type.
                    return levels as T;
                case ReferenceType.Units:
                    return units as T;
                default:
                    return base.GetDatas<T>(type);
            }
        }

        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dictionary = base.Serialize();
            dictionary["levels"] = levels.Serialize();
            dictionary["units"] = units.Serialize();
            return dictionary;
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            levels.Load("levels", data);
            units.Load("units", data);
            // Subscribing happens only after both collections are loaded, so loading itself does
            // not trigger the save handler.
            Loaded();
        }

        protected override void Loaded()
        {
            base.Loaded();
            DataLevels obj = levels;
            // Delegate.Combine appends OnChangeLevels after any handlers already on the
            // collection, so those still run.
            obj.OnChangedCollection = (Action)Delegate.Combine(obj.OnChangedCollection, new Action(OnChangeLevels));
        }

        private void OnChangeLevels()
        {
            SaveImmediate();
        }
    }
}
