/*
 * Profile that adds no data of its own: GetDatas and Serialize defer to the base, and loading only
 * adds a ProfileLoaded event after the base has read everything.
 */
using System.Collections.Generic;

namespace CyreLor
{
    public class ProfilePanzers : ProfileBase
    {
        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            Event(Message.ProfileLoaded);
        }

        public override T GetDatas<T>(ReferenceType type)
        {
            return base.GetDatas<T>(type);
        }

        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> data = base.Serialize();
            return data;
        }
    }
}
