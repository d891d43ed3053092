/*
 * Static helpers over PlayerPrefs: the SaveKey overloads use the key's enum name as the
 * PlayerPrefs key, while the SaveParameter overloads hand off to the parameter, which builds a
 * nested path instead.
 */
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Локальные сохранения в PlayerPrefs: по ключу SaveKey или по параметру SaveParameter.
    /// </summary>
    public static class Saves
    {
        public static void Set(SaveKey key, object value)
        {
            // Only int, float and string are written; any other type, including null or a long,
            // matches no case and nothing is stored.
            switch (value)
            {
                case int intValue:
                    PlayerPrefs.SetInt(key.ToString(), intValue);
                    break;
                case float floatValue:
                    PlayerPrefs.SetFloat(key.ToString(), floatValue);
                    break;
                case string stringValue:
                    PlayerPrefs.SetString(key.ToString(), stringValue);
                    break;
            }
        }

        /// <summary>
        /// The overload is chosen by the static type of the default, so reads must use the type
        /// that was written; Get(key, 0) reads an int and Get(key, 0f) reads a float.
        /// </summary>
        public static string Get(SaveKey key, string defaultValue)
        {
            return PlayerPrefs.GetString(key.ToString(), defaultValue);
        }

        public static int Get(SaveKey key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key.ToString(), defaultValue);
        }

        public static float Get(SaveKey key, float defaultValue)
        {
            return PlayerPrefs.GetFloat(key.ToString(), defaultValue);
        }

        public static void Set(SaveParameter parameter)
        {
            parameter.Save();
        }

        /// <summary>
        /// Прочитать параметр; его текущее значение — значение по умолчанию.
        /// </summary>
        public static object Get(SaveParameter parameter)
        {
            // Passing the current value as the default means that a missing key leaves the
            // parameter's value unchanged.
            parameter.Load(parameter.Value);
            return parameter.Value;
        }
    }
}
