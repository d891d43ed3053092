/*
 * Collection of reward counter entries under the RewardsCounter reference type. An entry is built
 * either from a saved dictionary or from a reference; in the reference case the id is the current
 * item count, so with three items the new id is "3".
 */
using System.Collections.Generic;

namespace CyreLor
{
    public class DataRewardsCounter : DataCollection
    {
        protected override ReferenceType ReferenceType => CyreLor.ReferenceType.RewardsCounter;

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataRewardCounter(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataRewardCounter(Items.Count.ToString(), reference);
        }
    }
}
