// Stand-in for Unity's deserializer: JSON values into serialized fields by Unity's rules (prefabs, ScriptableObjects, JsonUtility).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    internal class FieldReader
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        private static readonly string[] NoKeys = new string[0];

        public static readonly JsonDocumentOptions Options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

        // Assets (prefabs, ScriptableObjects) as Unity stores them: every string present, unknown keys reported.
        public bool AssetMode { get; set; }
        // The file being read, for messages.
        public string Source { get; set; } = "JSON";
        // When set (prefabs), the field names each object's JSON mentioned.
        public Dictionary<object, HashSet<string>> Mentioned { get; set; }

        // A class by its full name ("Namespace.Class", "Namespace.Outer+Inner") in any loaded assembly.
        public static Type FindType(string fullName)
        {
            if (string.IsNullOrEmpty(fullName))
                return null;
            if (types.TryGetValue(fullName, out var type))
                return type;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(fullName, false);
                if (type != null)
                    return types[fullName] = type;
            }
            return LoadPlayerAssemblies() ? FindType(fullName) : null;
        }

        private static bool playerAssembliesLoaded;

        // The games' assembly may not be loaded yet (a test that names no game type): load what lies beside the player.
        private static bool LoadPlayerAssemblies()
        {
            if (playerAssembliesLoaded)
                return false;
            playerAssembliesLoaded = true;
            var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
            foreach (var file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try
                {
                    var name = System.Reflection.AssemblyName.GetAssemblyName(file);
                    if (!loaded.Contains(name.Name))
                        System.Reflection.Assembly.Load(name);
                }
                catch (Exception)
                {
                }
            }
            return true;
        }

        public static string Str(JsonElement json, string key) =>
            json.ValueKind == JsonValueKind.Object && json.TryGetProperty(key, out var value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;

        // Reads the JSON object's keys into the target's serialized fields; fields it does not mention keep their values.
        public void ReadInto(object target, JsonElement json, ICollection<string> skip = null)
        {
            var type = target.GetType();
            var fields = SerializedFields.Of(type);
            HashSet<string> seen = null;
            if (Mentioned != null && !Mentioned.TryGetValue(target, out seen))
                Mentioned[target] = seen = new HashSet<string>();
            foreach (var property in json.EnumerateObject())
            {
                if (property.Name == "$type" || skip != null && skip.Contains(property.Name))
                    continue;
                var field = FindField(fields, property.Name);
                if (field == null)
                {
                    if (AssetMode)
                        Debug.LogWarning($"{Source}: {type.FullName} has no serialized field '{property.Name}'");
                    continue;
                }
                seen?.Add(field.Name);
                try
                {
                    field.SetValue(target, ReadValue(property.Value, field.FieldType, field.GetValue(target)));
                }
                catch (Exception e)
                {
                    e = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                    Debug.LogError($"{Source}: {type.FullName}.{field.Name}: {e.Message}");
                }
            }
            if (AssetMode)
                foreach (var field in fields)
                    if (field.FieldType == typeof(string) && field.GetValue(target) == null)
                        field.SetValue(target, "");
            SerializedFields.CreateSerializableFields(target);
        }

        // A key names a field as Unity writes it, or as the inspector shows it ("onClick" for m_OnClick, "Title" for an auto-property).
        private static FieldInfo FindField(FieldInfo[] fields, string key)
        {
            // JsonUtility matches a key only to a field of exactly that name. This reader also
            // tries the m_ form, with the first letter raised, and an auto-property's backing
            // field. So the key "onClick" finds m_OnClick when no field is named onClick, and
            // "Title" finds <Title>k__BackingField.
            var prefixed = key.Length > 0 ? "m_" + char.ToUpperInvariant(key[0]) + key.Substring(1) : key;
            var backing = "<" + key + ">k__BackingField";
            return fields.LastOrDefault(f => f.Name == key) ?? fields.LastOrDefault(f => f.Name == prefixed) ?? fields.LastOrDefault(f => f.Name == backing);
        }

        public object ReadValue(JsonElement json, Type type, object existing)
        {
            if (typeof(Object).IsAssignableFrom(type))
                return ReadReference(json, type, existing);
            if (typeof(UnityEventBase).IsAssignableFrom(type) && json.ValueKind == JsonValueKind.Array)
                return ReadEvent(json, type, existing);
            if (json.ValueKind == JsonValueKind.Null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string))
                return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
            if (type.IsEnum)
                return ReadEnum(json, type);
            if (type.IsPrimitive)
                return ReadPrimitive(json, type);
            var element = SerializedFields.ElementType(type);
            if (element != null)
            {
                if (json.ValueKind != JsonValueKind.Array)
                    throw new FormatException($"expected an array, not {json.ValueKind}");
                var items = json.EnumerateArray().Select(e => ReadValue(e, element, null)).ToList();
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(element, items.Count);
                    for (var i = 0; i < items.Count; i++)
                        array.SetValue(items[i], i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in items)
                    list.Add(item);
                return list;
            }
            if (json.ValueKind != JsonValueKind.Object)
                throw new FormatException($"expected an object for {type.Name}, not {json.ValueKind}");
            var concrete = ConcreteType(json, type);
            var target = existing != null && existing.GetType() == concrete ? existing : SerializedFields.New(concrete);
            ReadInto(target, json);
            if (target is ISerializationCallbackReceiver receiver)
                receiver.OnAfterDeserialize();
            return target;
        }

        // The class a JSON object names with "$type", which must derive from the declared one.
        public static Type ConcreteType(JsonElement json, Type declared)
        {
            var name = Str(json, "$type");
            if (name == null)
            {
                if (declared.IsAbstract)
                    throw new FormatException($"{declared.FullName} is abstract: name the class with \"$type\"");
                return declared;
            }
            var type = FindType(name);
            if (type == null || !declared.IsAssignableFrom(type) || type.IsAbstract)
                throw new FormatException($"\"$type\": \"{name}\" is not a concrete {declared.FullName}");
            return type;
        }

        private static object ReadEnum(JsonElement json, Type type)
        {
            // JsonUtility writes enums as their numbers. This reader takes a number too, and a
            // fraction such as 2.7 is cut to 2. It also takes a member name, tried with exact case
            // before ignoring case.
            if (json.ValueKind == JsonValueKind.Number)
                return Enum.ToObject(type, json.TryGetInt64(out var n) ? n : (long)json.GetDouble());
            if (json.ValueKind != JsonValueKind.String)
                throw new FormatException($"expected a {type.Name} name or number, not {json.ValueKind}");
            var text = json.GetString();
            if (Enum.TryParse(type, text, false, out var value) || Enum.TryParse(type, text, true, out value))
                return value;
            throw new FormatException($"'{text}' is not a {type.Name}");
        }

        private static object ReadPrimitive(JsonElement json, Type type)
        {
            var floating = type == typeof(float) || type == typeof(double);
            switch (json.ValueKind)
            {
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return type == typeof(bool) ? json.GetBoolean() : Convert.ChangeType(json.GetBoolean() ? 1 : 0, type, Invariant);
                case JsonValueKind.Number:
                    if (type == typeof(bool))
                        return json.GetDouble() != 0;
                    if (floating)
                        return Convert.ChangeType(json.GetDouble(), type, Invariant);
                    if (json.TryGetInt64(out var whole))
                        return Convert.ChangeType(whole, type, Invariant);
                    if (json.TryGetUInt64(out var big))
                        return Convert.ChangeType(big, type, Invariant);
                    return Convert.ChangeType((long)Math.Truncate(json.GetDouble()), type, Invariant);
                case JsonValueKind.String:
                    var text = json.GetString();
                    if (type == typeof(char))
                        return text.Length > 0 ? text[0] : '\0';
                    if (type == typeof(bool))
                        return bool.Parse(text);
                    if (!floating && long.TryParse(text, NumberStyles.Integer, Invariant, out var parsed))
                        return Convert.ChangeType(parsed, type, Invariant);
                    return Convert.ChangeType(double.Parse(text, NumberStyles.Float, Invariant), type, Invariant);
                default:
                    throw new FormatException($"expected a {type.Name}, not {json.ValueKind}");
            }
        }

        // --- references to Unity objects -----------------------------------------------------------------------------

        private object ReadReference(JsonElement json, Type type, object existing)
        {
            switch (json.ValueKind)
            {
                case JsonValueKind.Null:
                    return null;
                case JsonValueKind.String:
                    return Resolve(json.GetString(), type);
                case JsonValueKind.Object when json.TryGetProperty("instanceID", out var id) && id.ValueKind == JsonValueKind.Number:
                    // What JsonUtility.ToJson writes: only the object already there can be meant.
                    return existing is Object o && o != null && o.GetInstanceID() == id.GetInt32() ? existing : null;
                default:
                    throw new FormatException($"expected a path to a {type.Name}, not {json.ValueKind}");
            }
        }

        // An object of the file's own hierarchy by its path; outside a prefab there is none.
        protected virtual GameObject FindObject(string path) => null;

        // A path names an object of the prefab being read (prefabs only), else an asset under Resources.
        protected virtual Object Resolve(string path, Type type)
        {
            // Unity's own asset files refer to objects by file and asset IDs, not by paths. Here a
            // string names an object of the prefab being read, tried first for a GameObject or
            // Component. Otherwise it names any asset Resources.Load finds at that path, and a
            // miss is logged and read as null.
            if (string.IsNullOrEmpty(path))
                return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = FindObject(path);
                if (go != null)
                {
                    if (type == typeof(GameObject))
                        return go;
                    var component = go.GetComponent(type);
                    if (component == null)
                        Debug.LogError($"{Source}: '{path}' has no {type.Name}");
                    return component;
                }
            }
            var asset = Resources.Load(path, type);
            if (asset == null)
                Debug.LogError($"{Source}: no {type.Name} at '{path}' (neither in this file nor under Resources)");
            return asset;
        }

        // --- UnityEvent persistent calls -----------------------------------------------------------------------------

        private object ReadEvent(JsonElement json, Type type, object existing)
        {
            var unityEvent = (UnityEventBase)Activator.CreateInstance(existing?.GetType() ?? type, true);
            foreach (var entry in json.EnumerateArray())
            {
                var call = ReadCall(entry, EventArguments(unityEvent.GetType()));
                if (call != null)
                    unityEvent.AddPersistentCall(call);
            }
            return unityEvent;
        }

        private static Type[] EventArguments(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
                if (t.IsGenericType && t.Namespace == typeof(UnityEvent).Namespace && t.Name.StartsWith("UnityEvent`"))
                    return t.GetGenericArguments();
            return Type.EmptyTypes;
        }

        // {"target": "<path>", "component": "Full.ClassName", "method": "Name", "argument": value}
        private PersistentCall ReadCall(JsonElement json, Type[] eventArguments)
        {
            var path = Str(json, "target") ?? "";
            var method = Str(json, "method");
            var go = FindObject(path) ?? (path.Length > 0 ? Resources.Load<GameObject>(path) : null);
            if (go == null || string.IsNullOrEmpty(method))
            {
                Debug.LogError($"{Source}: persistent call {json.GetRawText()}: no object at '{path}' or no method");
                return null;
            }
            Object target = go;
            var componentName = Str(json, "component");
            if (componentName != null)
            {
                var componentType = FindType(componentName);
                target = go.components.FirstOrDefault(c => !c.destroyed && (c.GetType().FullName == componentName || c.GetType().Name == componentName))
                    ?? (componentType != null ? go.GetComponent(componentType) : null);
                if (target == null)
                {
                    Debug.LogError($"{Source}: persistent call: '{path}' has no component {componentName}");
                    return null;
                }
            }
            var methods = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == method).ToArray();
            if (methods.Length == 0)
                Debug.LogError($"{Source}: persistent call: {target.GetType().FullName} has no public method {method}");
            var call = new PersistentCall { target = target, methodName = method };
            if (!json.TryGetProperty("argument", out var argument))
            {
                // Unity stores each persistent call's mode in the asset; here, without an
                // "argument", it is inferred. With a UnityEvent<float> and a target method
                // SetValue(float), the call is EventDefined and gets the event's value; with only
                // Close() it is Void. A plain UnityEvent always gives Void.
                var takesEvent = eventArguments.Length > 0 && (methods.Any(m => m.GetParameters().Length == eventArguments.Length)
                    || !methods.Any(m => m.GetParameters().Length == 0));
                call.mode = takesEvent ? PersistentListenerMode.EventDefined : PersistentListenerMode.Void;
                return call;
            }
            var parameters = methods.Where(m => m.GetParameters().Length == 1).Select(m => m.GetParameters()[0].ParameterType).ToArray();
            var parameter = parameters.FirstOrDefault(p => Fits(argument, p)) ?? parameters.FirstOrDefault();
            try
            {
                SetArgument(call, argument, parameter);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                Debug.LogError($"{Source}: persistent call {method}: argument {argument.GetRawText()}: {e.Message}");
                return null;
            }
            return call;
        }

        private static bool IsInteger(JsonElement json) =>
            json.ValueKind == JsonValueKind.Number && json.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) < 0;

        private static bool Fits(JsonElement json, Type parameter)
        {
            switch (json.ValueKind)
            {
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return parameter == typeof(bool);
                case JsonValueKind.Number:
                    return parameter == typeof(float) || parameter == typeof(double) || IsInteger(json) && (parameter == typeof(int) || parameter.IsEnum);
                case JsonValueKind.String:
                    return parameter == typeof(string) || parameter.IsEnum;
                case JsonValueKind.Object:
                    return typeof(Object).IsAssignableFrom(parameter);
                default:
                    return false;
            }
        }

        private void SetArgument(PersistentCall call, JsonElement argument, Type parameter)
        {
            // Unity stores the argument's mode in the asset; here it follows the target's
            // one-parameter method, preferring one whose type fits the JSON, and falls back to the
            // JSON kind when there is none. With no such method, 2 gives Int and 2.5 gives Float.
            // An enum parameter stores its number as Int, and an object or a Unity-object
            // parameter takes a path resolved as in Resolve.
            if (argument.ValueKind == JsonValueKind.Object || parameter != null && typeof(Object).IsAssignableFrom(parameter))
            {
                var path = argument.ValueKind == JsonValueKind.Object ? Str(argument, "object") : argument.GetString();
                call.mode = PersistentListenerMode.Object;
                call.objectArgument = Resolve(path, parameter != null && typeof(Object).IsAssignableFrom(parameter) ? parameter : typeof(GameObject));
            }
            else if (parameter == typeof(bool) || parameter == null && (argument.ValueKind == JsonValueKind.True || argument.ValueKind == JsonValueKind.False))
            {
                call.mode = PersistentListenerMode.Bool;
                call.boolArgument = (bool)ReadPrimitive(argument, typeof(bool));
            }
            else if (parameter == typeof(string) || parameter == null && argument.ValueKind == JsonValueKind.String)
            {
                call.mode = PersistentListenerMode.String;
                call.stringArgument = argument.ValueKind == JsonValueKind.String ? argument.GetString() : argument.GetRawText();
            }
            else if (parameter != null && parameter.IsEnum)
            {
                call.mode = PersistentListenerMode.Int;
                call.intArgument = Convert.ToInt32(ReadEnum(argument, parameter), Invariant);
            }
            else if (parameter == typeof(float) || parameter == typeof(double) || parameter == null && !IsInteger(argument))
            {
                call.mode = PersistentListenerMode.Float;
                call.floatArgument = (float)ReadPrimitive(argument, typeof(float));
            }
            else
            {
                call.mode = PersistentListenerMode.Int;
                call.intArgument = (int)ReadPrimitive(argument, typeof(int));
            }
        }
    }
}
