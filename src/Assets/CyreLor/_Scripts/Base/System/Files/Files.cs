/*
 * Stores each name or ReferenceType as an indented JSON file named after it in the persistent data
 * folder. Reading a missing file gives an empty dictionary, and writing replaces the whole file.
 * Values read back are JsonHelper's plain types, not the types originally written.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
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
            // The enum member name becomes the file name.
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
            // A file whose root is not a JSON object fails in JsonHelper's cast.
            return JsonHelper.FromJSON(File.ReadAllText(path));
        }

        public void PutIntoFile(string name, Dictionary<string, object> data)
        {
            // Overwrites any existing file; nothing is merged.
            File.WriteAllText(PathTo(name), JsonConvert.SerializeObject(data, Formatting.Indented));
        }

        private static string PathTo(string name)
        {
            return Path.Combine(Application.persistentDataPath, name + ".json");
        }
    }
}
