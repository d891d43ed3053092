using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Файлы JSON в Application.persistentDataPath; читаются в словари, списки, long, double, bool и string.
    /// </summary>
    public class Files : StaticBehaviour, IFiles
    {
        public override StaticType StaticType => StaticType.Files;

        public Dictionary<string, object> GetFromFile(ReferenceType type)
        {
            return GetFromFile(type.ToString());
        }

        public void PutIntoFile(ReferenceType type, Dictionary<string, object> data)
        {
            PutIntoFile(type.ToString(), data);
        }

        public Dictionary<string, object> GetFromFile(string name)
        {
            var path = PathTo(name);
            if (!File.Exists(path))
                return new Dictionary<string, object>();
            return (Dictionary<string, object>)ToPlain(JToken.Parse(File.ReadAllText(path)));
        }

        public void PutIntoFile(string name, Dictionary<string, object> data)
        {
            File.WriteAllText(PathTo(name), JsonConvert.SerializeObject(data, Formatting.Indented));
        }

        private static string PathTo(string name)
        {
            return Path.Combine(Application.persistentDataPath, name + ".json");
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
                    return token.Value<long>();
                case JTokenType.Float:
                    return token.Value<double>();
                case JTokenType.Boolean:
                    return token.Value<bool>();
                case JTokenType.Null:
                    return null;
                default:
                    return token.ToString();
            }
        }
    }
}
