/*
 * Extends the base profile with the level progress collection. The collection is listed among the
 * profile's collections, saved and loaded under the "levels" key, and returned for
 * ReferenceType.Scenes requests.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.ROADRESQUE
{
    public class ProfileRoadResque : ProfileBase
    {
        private DataLevels levels = new DataLevels();

        protected override List<DataCollection> GetCollections()
        {
            List<DataCollection> collections = base.GetCollections();
            collections.Add(levels);
            return collections;
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            levels.Load("levels", data);
            // Loaded is signalled only after the levels have been read in as well.
            Loaded();
        }

        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> data = base.Serialize();
            data["levels"] = levels.Serialize();
            return data;
        }

        public override T GetDatas<T>(ReferenceType type)
        {
            switch (type)
            {
                case ReferenceType.Scenes:
                    // The as cast yields null when T does not match the collection's type.
                    return levels as T;
                default:
                    return base.GetDatas<T>(type);
            }
        }
    }
}
