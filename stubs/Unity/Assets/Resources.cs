// Stand-in for UnityEngine.Resources: prefabs, ScriptableObjects and texts from JSON files under search roots; art is a placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<(string, Type), Object> assets = new Dictionary<(string, Type), Object>();

        // Folders searched in order (a game's own folder first, then the shared one); the first holding the file wins.
        public static List<string> Roots { get; set; } = new List<string> { Path.Combine(AppContext.BaseDirectory, "Resources") };

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path) => Load(path, typeof(Object));

        // The same asset object each time. Prefabs and ScriptableObjects are <root>/<path>.json, texts .json or .txt;
        // other art (Sprite, AudioClip, Material...) is a blank placeholder named after the path's last part.
        public static Object Load(string path, Type type)
        {
            if (path == null || type == null)
                return null;
            path = Normalize(path);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsInterface)
            {
                var prefab = LoadPrefab(path);
                return type == typeof(GameObject) || prefab == null ? prefab : prefab.GetComponent(type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                return LoadScriptable(path, type);
            if (type == typeof(TextAsset))
                return LoadText(path);
            if (type == typeof(Object))
            {
                var file = FindFile(path, ".json");
                if (file == null)
                    return LoadText(path);
                var named = RootType(file);
                return named != null && typeof(ScriptableObject).IsAssignableFrom(named) ? LoadScriptable(path, named) : LoadPrefab(path);
            }
            // Unlike Unity, where Load returns null when no asset exists at the path, this stub
            // returns a placeholder for any path whenever the type is a concrete art type. A wrong
            // sprite or clip path therefore still gets an object.
            return Placeholder(path, type);
        }

        // The assets of the files under that folder (and its subfolders), in path order.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Normalize(path ?? "");
            var paths = new SortedSet<string>(StringComparer.Ordinal);
            foreach (var root in Roots)
            {
                var directory = Path.Combine(root, folder);
                if (!Directory.Exists(directory))
                    continue;
                foreach (var file in Directory.EnumerateFiles(directory, "*", SearchOption.AllDirectories))
                    if (file.EndsWith(".json") || file.EndsWith(".txt"))
                        paths.Add(Normalize(Path.ChangeExtension(Path.GetRelativePath(root, file), null)));
            }
            var found = new List<T>();
            foreach (var assetPath in paths)
                if (FindFile(assetPath, ".json", ".txt") != null && Load(assetPath, typeof(T)) is T asset && !found.Contains(asset))
                    found.Add(asset);
            return found.ToArray();
        }

        // Forgets every loaded asset: the next Load reads the files again.
        public static void ClearCache()
        {
            prefabs.Clear();
            assets.Clear();
        }

        private static string Normalize(string path) => path.Replace('\\', '/').Trim().Trim('/');

        private static string FindFile(string path, params string[] extensions)
        {
            foreach (var root in Roots)
                foreach (var extension in extensions)
                {
                    var file = Path.Combine(root, path + extension);
                    if (File.Exists(file))
                        return Path.GetFullPath(file);
                }
            return null;
        }

        private static string NameOf(string path) => path.Substring(path.LastIndexOf('/') + 1);

        private static JsonDocument Parse(string file)
        {
            try
            {
                return JsonDocument.Parse(File.ReadAllText(file), FieldReader.Options);
            }
            catch (JsonException e)
            {
                Debug.LogError($"{file}: {e.Message}");
                return null;
            }
        }

        // The class a file's "$type" names at its top (ScriptableObjects), else null.
        private static Type RootType(string file)
        {
            using (var document = Parse(file))
                return document == null ? null : FieldReader.FindType(FieldReader.Str(document.RootElement, "$type"));
        }

        private static GameObject LoadPrefab(string path)
        {
            var file = FindFile(path, ".json");
            if (file == null)
                return null;
            if (prefabs.TryGetValue(file, out var cached) && cached != null)
                return cached;
            var prefab = PrefabLoader.Load(file, NameOf(path), go => prefabs[file] = go);
            if (prefab == null)
                prefabs.Remove(file);
            return prefab;
        }

        // <path>.json holds the fields, and "$type" when the class is not the one asked for.
        private static Object LoadScriptable(string path, Type type)
        {
            var file = FindFile(path, ".json");
            if (file == null)
                return null;
            if (assets.TryGetValue((file, type), out var cached))
                return cached;
            using (var document = Parse(file))
            {
                if (document == null)
                    return null;
                var json = document.RootElement;
                if (json.ValueKind != JsonValueKind.Object || json.TryGetProperty("components", out _) || json.TryGetProperty("children", out _))
                    return null;
                Type concrete;
                try
                {
                    concrete = FieldReader.ConcreteType(json, type);
                }
                catch (FormatException e)
                {
                    if (FieldReader.Str(json, "$type") == null || FieldReader.FindType(FieldReader.Str(json, "$type")) == null)
                        Debug.LogError($"{file}: {e.Message}");
                    return null;
                }
                if (assets.TryGetValue((file, concrete), out cached))
                    return assets[(file, type)] = cached;
                var asset = (ScriptableObject)Activator.CreateInstance(concrete, true);
                asset.name = NameOf(path);
                assets[(file, type)] = assets[(file, concrete)] = asset;
                new FieldReader { AssetMode = true, Source = file }.ReadInto(asset, json);
                if (asset is ISerializationCallbackReceiver receiver)
                    receiver.OnAfterDeserialize();
                asset.Wake();
                return asset;
            }
        }

        private static Object LoadText(string path)
        {
            // Only .json and .txt files become TextAssets here. Unity also loads text assets from
            // extensions such as .bytes, .csv and .xml, which give null in this stub.
            var file = FindFile(path, ".json", ".txt");
            if (file == null)
                return null;
            if (!assets.TryGetValue((file, typeof(TextAsset)), out var text))
                assets[(file, typeof(TextAsset))] = text = new TextAsset(File.ReadAllText(file)) { name = NameOf(path) };
            return text;
        }

        private static Object Placeholder(string path, Type type)
        {
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || type.GetConstructor(
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return null;
            if (!assets.TryGetValue((path, type), out var asset))
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = NameOf(path);
                assets[(path, type)] = asset;
            }
            return asset;
        }
    }
}
