/*
 * Serializable record pairing a direction label with a neighbouring CellSplat; CellSplat keeps a
 * list of these in the inspector and indexes them by direction.
 */
using System;
using UnityEngine;

namespace CyreLor
{
    [Serializable]
    public class CellNeightBour
    {
        [SerializeField] private string direction;
        [SerializeField] private CellSplat cell;

        public string Direction
        {
            get { return this.direction; }
        }

        public CellSplat Cell
        {
            get { return this.cell; }
        }
        
        /// <summary>
        /// The parameterless constructor lets Unity's serializer create instances; it leaves both
        /// fields at their defaults.
        /// </summary>
        public CellNeightBour() {}

        public CellNeightBour(string direction, CellSplat cell)
        {
            this.direction = direction;
            this.cell = cell;
        }
    }
}
