/*
 * Adds a serialized start price to loot box reference data, 1000 by default.
 */
using UnityEngine;

namespace CyreLor
{
    [System.Serializable]
    public class ReferenceLootBoxesFarm : ReferenceLootBoxes
    {
        [SerializeField] private double startPrice = 1000.0;
        public double StartPrice => startPrice;
    }
}
