/*
 * Extends the base profile with one extra data collection for cubes, which is saved and restored
 * under the "cubes" key and returned for ReferenceType.Cubes; every other type and collection is
 * handled by the base profile.
 */
using System.Collections.Generic;

namespace CyreLor
{
    public class ProfileCraft : ProfileBase
    {
        private DataCubes cubes = new DataCubes();

        protected override List<DataCollection> GetCollections()
        {
            var list = base.GetCollections();
            list.Add(cubes);
            return list;
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            cubes.Load("cubes", data);
            // Called only after the cubes are loaded, so whatever Loaded triggers sees the
            // complete profile.
            Loaded();
        }

        public override T GetDatas<T>(ReferenceType type)
        {
            if (type == ReferenceType.Cubes)
            {
                return cubes as T;
            }
            return base.GetDatas<T>(type);
        }

        public override Dictionary<string, object> Serialize()
        {
            var dictionary = base.Serialize();
            dictionary["cubes"] = cubes.Serialize();
            return dictionary;
        }
    }
}
