/*
 * Float range made of min, current and max. Percent and GetPercent map between a fraction and the
 * range, Set clamps a new value, and RandomValue draws inside the range. Serialize and the
 * dictionary constructor use the keys "min", "current" and "max", with values stored as doubles.
 * The operators read or change only current, and none of them clamp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Значение с границами: минимум, текущее, максимум.
    /// </summary>
    [Serializable]
    public class Clamper
    {
        public float min;
        public float current;
        /// <summary>
        /// Private but serialized, so Unity stores it while code reaches it through Max.
        /// </summary>
        [SerializeField] private float max;

        public float Max
        {
            get
            {
                return max;
            }
            set
            {
                max = value;
            }
        }

        /// <summary>
        /// Текущее значение дошло до минимума.
        /// </summary>
        public bool Minimum => current <= min;

        /// <summary>
        /// Доля текущего значения между минимумом и максимумом.
        /// </summary>
        public float Percent => (current - min) / (max - min);

        /// <summary>
        /// Starts current at min.
        /// </summary>
        public Clamper(float min, float max) : this(min, min, max) { }

        public Clamper(float min, float current, float max)
        {
            this.min = min;
            this.current = current;
            this.max = max;
        }

        public Clamper(Dictionary<string, object> dictionary)
        {
            // Convert.ToSingle accepts the double that Serialize writes or any other numeric
            // value. A missing key throws KeyNotFoundException.
            min = Convert.ToSingle(dictionary["min"]);
            current = Convert.ToSingle(dictionary["current"]);
            max = Convert.ToSingle(dictionary["max"]);
        }

        /// <summary>
        /// Значение на доле percent между минимумом и максимумом.
        /// </summary>
        public float GetPercent(float percent)
        {
            // Linear and unclamped. Example: with min 10 and max 20, 0.5 gives 15 and 2 gives 30.
            return min + (max - min) * percent;
        }

        /// <summary>
        /// Установить текущее значение в границах.
        /// </summary>
        public void Set(float value)
        {
            // Of all the members here, only Set keeps current inside min..max.
            current = Mathf.Clamp(value, min, max);
        }

        public float RandomValue()
        {
            // Unity's float overload, so the result can equal either bound.
            return UnityEngine.Random.Range(min, max);
        }

        /// <summary>
        /// Текущее = минимум.
        /// </summary>
        public void Reset()
        {
            current = min;
        }

        /// <summary>
        /// Текущее = максимум.
        /// </summary>
        public void Refresh()
        {
            current = max;
        }

        /// <summary>
        /// Текущее значение (доля) в процентах.
        /// </summary>
        public int ToPercent()
        {
            // Scales current itself, not Percent, so current is read as a fraction. Example: 0.253
            // gives 25.
            return (int)Math.Round(current * 100f);
        }

        public Dictionary<string, object> Serialize()
        {
            // Values are stored as doubles and read back with Convert.ToSingle.
            return new Dictionary<string, object>
            {
                ["min"] = (double)min,
                ["current"] = (double)current,
                ["max"] = (double)max
            };
        }

        public static explicit operator float(Clamper clamper)
        {
            return clamper.current;
        }

        public static Clamper operator -(Clamper clamper, float value)
        {
            // Changes this same instance and does not clamp, so current can drop below min;
            // Minimum then reports true.
            clamper.current -= value;
            return clamper;
        }

        /// <summary>
        /// These comparisons use current only, not min or max.
        /// </summary>
        public static bool operator <=(Clamper clamper, float value)
        {
            return clamper.current <= value;
        }

        public static bool operator >=(Clamper clamper, float value)
        {
            return clamper.current >= value;
        }

        public static bool operator >(Clamper clamper, float value)
        {
            return clamper.current > value;
        }

        // парный к > (его требует язык)
        public static bool operator <(Clamper clamper, float value)
        {
            return clamper.current < value;
        }
    }
}
