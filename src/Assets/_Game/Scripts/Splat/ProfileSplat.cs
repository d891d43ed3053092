/*
 * Extends the base profile with collections for levels, units and purchases. They are added to the
 * list of collections and written and read under the keys "levels", "units" and "purchases".
 * Loaded is called only after all three are read. GetDatas returns the matching collection for
 * Scenes, Units and Purchases and passes every other type to the base; a T that does not match
 * gives null because of the as cast.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class ProfileSplat : ProfileBase
    {
        private DataLevels levels = new DataLevels();
        private DataUnitsSplat units = new DataUnitsSplat();
        private DataPurchases purchases = new DataPurchases();
        protected override List<DataCollection> GetCollections()
        {
            List<DataCollection> collections = base.GetCollections();
            collections.Add(levels);
            collections.Add(units);
            collections.Add(purchases);
            return collections;
        }
        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);

            levels.Load("levels", data);
            units.Load("units", data);
            purchases.Load("purchases", data);

            Loaded();
        }
        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> data = base.Serialize();
            data["levels"] = levels.Serialize();
            data["units"] = units.Serialize();
            data["purchases"] = purchases.Serialize();
            return data;
        }

        public override T GetDatas<T>(ReferenceType type)
        {
            switch (type)
            {
                case ReferenceType.Scenes:
                    return levels as T;
                case ReferenceType.Units:
                    return units as T;
                case ReferenceType.Purchases:
                    return purchases as T;
                default:
                    return base.GetDatas<T>(type);
            }
        }
    }
}
