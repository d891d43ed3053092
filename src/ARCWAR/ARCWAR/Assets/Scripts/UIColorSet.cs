/*
 * Holds one inspector-set color pair, gradient and background, tagged with a type string that item
 * views use as a lookup key.
 */
using System;
using UnityEngine;

namespace CyreLor.UI
{
    [Serializable]
    public class ColorSet
    {
        [SerializeField]
        private string type = "";
        [SerializeField]
        private Color gradient = default;
        [SerializeField]
        private Color back = default;
        #region Properties
        public string Type => type;
        public Color Gradient => gradient;
        public Color Back => back;
        #endregion
    }
}
