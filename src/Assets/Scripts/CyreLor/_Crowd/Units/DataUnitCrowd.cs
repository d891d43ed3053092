/*
 * Runtime state for one crowd unit; it only adds a Reference typed as ReferenceUnitCrowd to
 * DataObjectCrowd, and its save and load defer to the base.
 */
using System.Collections.Generic;

namespace CyreLor
{
    /// <summary>
    /// DataUnitCrowd
    /// </summary>
    public class DataUnitCrowd : DataObjectCrowd
    {
        /// <summary>
        /// The cast throws if the stored reference is not a ReferenceUnitCrowd.
        /// </summary>
        public ReferenceUnitCrowd Reference { get { return (ReferenceUnitCrowd)base.Reference; } }

        public DataUnitCrowd(string id, IReference reference)
                : base(id, reference)
        {
        }

        public DataUnitCrowd(Dictionary<string, object> data)
                : base(data)
        {
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
        }

        public override Dictionary<string, object> Serialize()
        {
            return base.Serialize();
        }
    }
}
