/*
 * Integer link of a SaveParameter chain that keeps its value in PlayerPrefs under the path the
 * chain builds.
 */
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Целое сохраняемое значение.
    /// </summary>
    public class SaveInt : SaveParameter
    {
        public SaveInt(SaveKey key, int value) : base(key, value) { }

        protected override object Read(string path, object defaultValue)
        {
            // The default is unboxed to int, so a boxed default of another type, such as a long or
            // a float, throws InvalidCastException.
            return PlayerPrefs.GetInt(path, (int)defaultValue);
        }

        protected override void Write(string path, object value)
        {
            // Same unboxing rule as Read: Value must hold a boxed int when Save reaches this link.
            PlayerPrefs.SetInt(path, (int)value);
        }
    }
}
