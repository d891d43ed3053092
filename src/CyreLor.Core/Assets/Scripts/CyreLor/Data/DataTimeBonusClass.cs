/*
 * Time bonus data whose Reference property casts the base reference to ReferenceTimeBonusClass,
 * and the cast throws if the stored reference is another type. Both constructors and the Serialize
 * and Deserealize overrides hand straight to the base class.
 */
using System.Collections.Generic;

namespace CyreLor
{
    public class DataTimeBonusClass : DataTimeBonus
    {
        public ReferenceTimeBonusClass Reference => (ReferenceTimeBonusClass)base.Reference;

        public DataTimeBonusClass(Dictionary<string, object> data) : base(data)
        {
        }

        public DataTimeBonusClass(string id, IReference reference) : base(id, reference)
        {
        }

        public override Dictionary<string, object> Serialize()
        {
            return base.Serialize();
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
        }
    }
}
