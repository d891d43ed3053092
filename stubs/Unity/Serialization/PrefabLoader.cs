// Stand-in for Unity's prefab assets: builds a hierarchy of asset objects (not in the scene, not awake) from a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    // {"name", "active", "tag", "layer", "components": [{"type": "Full.ClassName", "<field>": value, ...}], "children": [...]}
    internal class PrefabLoader : FieldReader
    {
        private static readonly Assembly Engine = typeof(Object).Assembly;
        private readonly List<(Component component, JsonElement json)> entries = new List<(Component, JsonElement)>();
        private GameObject root;

        private PrefabLoader(string file)
        {
            AssetMode = true;
            Source = file;
            Mentioned = new Dictionary<object, HashSet<string>>(ReferenceEqualityComparer.Instance);
        }

        // Reads the file; `register` sees the root before references are resolved, so that prefabs may refer to each other.
        public static GameObject Load(string file, string name, Action<GameObject> register)
        {
            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(File.ReadAllText(file), Options);
            }
            catch (JsonException e)
            {
                Debug.LogError($"{file}: {e.Message}");
                return null;
            }
            using (document)
            {
                var json = document.RootElement;
                if (json.ValueKind != JsonValueKind.Object || json.TryGetProperty("$type", out _))
                    return null;
                var loader = new PrefabLoader(file);
                loader.root = loader.Build(json, null, name);
                register(loader.root);
                foreach (var (component, entry) in loader.entries)
                    loader.ReadComponent(component, entry);
                foreach (var (component, _) in loader.entries)
                    if (!(component is Transform))
                        loader.FillBlanks(component, component.gameObject, 0);
                foreach (var (component, _) in loader.entries)
                    if (component is ISerializationCallbackReceiver receiver)
                        receiver.OnAfterDeserialize();
                return loader.root;
            }
        }

        private GameObject Build(JsonElement json, Transform parent, string name)
        {
            var go = new GameObject(Str(json, "name") ?? name, true);
            go.transform.AttachSilently(parent);
            if (Str(json, "tag") is string tag)
                go.tag = tag;
            if (json.TryGetProperty("layer", out var layer))
                go.layer = layer.ValueKind == JsonValueKind.Number ? layer.GetInt32() : LayerMask.NameToLayer(layer.GetString());
            if (json.TryGetProperty("active", out var active) && active.ValueKind == JsonValueKind.False)
                go.SetActive(false);
            if (json.TryGetProperty("components", out var components))
            {
                foreach (var entry in components.EnumerateArray())
                {
                    var typeName = Str(entry, "$type") ?? Str(entry, "type");
                    var type = FindType(typeName);
                    if (type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
                    {
                        Debug.LogError($"{Source}: {go.name}: '{typeName}' is not a component class");
                        continue;
                    }
                    entries.Add((go.AddComponentSilently(type), entry));
                }
            }
            if (json.TryGetProperty("children", out var children))
                foreach (var child in children.EnumerateArray())
                    Build(child, go.transform, "GameObject");
            return go;
        }

        private void ReadComponent(Component component, JsonElement json)
        {
            if (component is Transform transform)
            {
                ReadTransform(transform, json);
                return;
            }
            // "type" names the class unless "$type" does; then "type" is the component's own field.
            var skip = json.TryGetProperty("$type", out _) ? new[] { "enabled" } : new[] { "type", "enabled" };
            if (json.TryGetProperty("enabled", out var enabled) && component is Behaviour behaviour)
                behaviour.SetEnabledSilently(enabled.ValueKind != JsonValueKind.False);
            ReadInto(component, json, skip);
        }

        // A transform's entry sets its properties: localPosition, localEulerAngles, localScale, sizeDelta, anchoredPosition...
        private void ReadTransform(Transform transform, JsonElement json)
        {
            foreach (var property in json.EnumerateObject())
            {
                if (property.Name == "type" || property.Name == "$type")
                    continue;
                var info = transform.GetType().GetProperty(property.Name, BindingFlags.Instance | BindingFlags.Public);
                if (info == null || !info.CanWrite || typeof(Object).IsAssignableFrom(info.PropertyType))
                {
                    Debug.LogWarning($"{Source}: {transform.name}: the transform has no property '{property.Name}'");
                    continue;
                }
                try
                {
                    info.SetValue(transform, ReadValue(property.Value, info.PropertyType, info.GetValue(transform)));
                }
                catch (Exception e)
                {
                    Debug.LogError($"{Source}: {transform.name}: transform.{property.Name}: {e.Message}");
                }
            }
        }

        protected override GameObject FindObject(string path)
        {
            if (path == null)
                return null;
            path = path.Trim();
            if (path.StartsWith("./"))
                path = path.Substring(2);
            if (path == "" || path == ".")
                return root;
            return root.transform.Find(path.TrimEnd('/'))?.gameObject;
        }

        // Fields of the project's own classes that the file left empty and whose type is an engine or UI component
        // get a blank child named after the field (an existing child of that name is used instead).
        private void FillBlanks(object target, GameObject owner, int depth)
        {
            if (depth > 7)
                return;
            Mentioned.TryGetValue(target, out var mentioned);
            foreach (var field in SerializedFields.Of(target.GetType()))
            {
                if (field.DeclaringType.Assembly == Engine)
                    continue;
                var value = field.GetValue(target);
                if (value == null || value is Object o && o == null)
                {
                    if (mentioned != null && mentioned.Contains(field.Name) || !IsBlankable(field.FieldType))
                        continue;
                    // Unity leaves a reference field that the prefab does not assign null. This
                    // stub fills such a field with a blank child object or component.
                    field.SetValue(target, Blank(owner, ChildName(field.Name), field.FieldType));
                }
                else if (SerializedFields.IsPlainClass(field.FieldType) && !(value is Events.UnityEventBase))
                    FillBlanks(value, owner, depth + 1);
            }
        }

        private static bool IsBlankable(Type type) =>
            type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && type.Assembly == Engine && !type.IsAbstract
            && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);

        private static string ChildName(string field) =>
            field.StartsWith("<") && field.Contains(">") ? field.Substring(1, field.IndexOf('>') - 1) : field;

        private static Object Blank(GameObject owner, string name, Type type)
        {
            var child = owner.transform.children.FirstOrDefault(c => c.gameObject.name == name)?.gameObject;
            if (child == null)
            {
                child = new GameObject(name, true);
                child.transform.AttachSilently(owner.transform);
            }
            if (type == typeof(GameObject))
                return child;
            var component = child.GetComponent(type);
            if (component == null)
            {
                component = child.AddComponentSilently(type);
                SerializedFields.CreateSerializableFields(component);
            }
            return component;
        }
    }
}
