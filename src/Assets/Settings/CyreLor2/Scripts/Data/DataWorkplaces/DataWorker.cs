/*
 * Worker record that adds nothing to the base data and can only be built from a dictionary.
 */
using System.Collections.Generic;
using CyreLor;

namespace CyreLor
{
    [System.Serializable]
    public class DataWorker : Data
    {
        public DataWorker(Dictionary<string, object> dictionary) : base(dictionary)
        {
        }
    }
}
