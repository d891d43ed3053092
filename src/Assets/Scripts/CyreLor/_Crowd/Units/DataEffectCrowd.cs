/*
 * Runtime state for one crowd effect; it adds nothing to DataObjectCrowd except a Reference
 * property typed as ReferenceEffectCrowd, and its save and load defer to the base.
 */
using System.Collections.Generic;

namespace CyreLor
{
    /// <summary>
    /// DataEffectCrowd
    /// </summary>
    public class DataEffectCrowd : DataObjectCrowd
    {
        /// <summary>
        /// The explicit cast throws if the stored reference is not a ReferenceEffectCrowd.
        /// </summary>
        public ReferenceEffectCrowd Reference { get { return (ReferenceEffectCrowd)base.Reference; } }

        public DataEffectCrowd(string id, IReference reference)
                : base(id, reference)
        {
        }

        public DataEffectCrowd(Dictionary<string, object> data)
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
