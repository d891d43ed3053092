/*
 * Turns JSON text into nested plain .NET values by walking the Newtonsoft token tree recursively.
 * Objects become string-keyed dictionaries, arrays become lists of object, and numbers become long
 * or double.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace CyreLor
{
    /// <summary>
    /// Разбор JSON в словари, списки, long, double, bool и string (как читает Extract).
    /// </summary>
    public static class JsonHelper
    {
        public static Dictionary<string, object> FromJSON(string json)
        {
            // The root must be a JSON object; an array or scalar root throws in this cast.
            return (Dictionary<string, object>)ToPlain(JToken.Parse(json));
        }

        private static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    return ((JObject)token).Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
                case JTokenType.Array:
                    return token.Select(ToPlain).ToList();
                case JTokenType.Integer:
                    // Every integer comes back as long, so 5 is 5L, and callers must unbox it as
                    // long, not int.
                    return token.Value<long>();
                case JTokenType.Float:
                    return token.Value<double>();
                case JTokenType.Boolean:
                    return token.Value<bool>();
                case JTokenType.Null:
                    return null;
                default:
                    // Strings, dates and other token kinds come back as their ToString text.
                    return token.ToString();
            }
        }
    }
}
