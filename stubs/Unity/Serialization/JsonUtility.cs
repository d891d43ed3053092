// Stand-in for UnityEngine.JsonUtility: serialized fields to and from JSON by Unity's rules (System.Text.Json underneath).
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        // Enums as numbers, floats as 1.0, null strings as "", Unity objects as {"instanceID": n}; a value whose class is
        // not its field's declared one carries "$type".
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return "";
            var type = obj.GetType();
            if (type.IsPrimitive || type.IsEnum || obj is string || SerializedFields.ElementType(type) != null)
                return "{}";
            var options = new JsonWriterOptions
            {
                Indented = prettyPrint,
                IndentSize = 4,
                NewLine = "\n",
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            };
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, options))
                    WriteObject(writer, obj, null, 0);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException($"Cannot deserialize JSON to new instances of type '{type.Name}.'");
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || SerializedFields.ElementType(type) != null)
                throw new ArgumentException("JSON must represent an object type.");
            if (string.IsNullOrWhiteSpace(json))
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            using (var document = Parse(json))
            {
                Type concrete;
                try
                {
                    concrete = FieldReader.ConcreteType(document.RootElement, type);
                }
                catch (FormatException e)
                {
                    throw new ArgumentException(e.Message);
                }
                var result = SerializedFields.New(concrete);
                Read(document, result);
                return result;
            }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null)
                throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrWhiteSpace(json))
                return;
            using (var document = Parse(json))
                Read(document, objectToOverwrite);
        }

        private static JsonDocument Parse(string json)
        {
            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(json, FieldReader.Options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            if (document.RootElement.ValueKind != JsonValueKind.Object)
            {
                document.Dispose();
                throw new ArgumentException("JSON must represent an object type.");
            }
            return document;
        }

        private static void Read(JsonDocument document, object target)
        {
            new FieldReader().ReadInto(target, document.RootElement);
            if (target is ISerializationCallbackReceiver receiver)
                receiver.OnAfterDeserialize();
        }

        private static void WriteObject(Utf8JsonWriter writer, object value, Type declared, int depth)
        {
            if (value is ISerializationCallbackReceiver receiver)
                receiver.OnBeforeSerialize();
            writer.WriteStartObject();
            // Unity writes a field as its declared class and drops any subclass's extra fields.
            // This stub instead records the value's actual class in "$type" and writes all of that
            // class's serialized fields.
            if (declared != null && value.GetType() != declared)
                writer.WriteString("$type", value.GetType().FullName);
            if (depth <= 10)
                foreach (var field in SerializedFields.Of(value.GetType()))
                {
                    writer.WritePropertyName(field.Name);
                    WriteValue(writer, field.GetValue(value), field.FieldType, depth);
                }
            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, object value, Type type, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                writer.WriteStartObject();
                writer.WriteNumber("instanceID", value is Object o && o != null ? o.GetInstanceID() : 0);
                writer.WriteEndObject();
            }
            else if (type == typeof(string))
                writer.WriteStringValue((string)value ?? "");
            else if (type.IsEnum)
                writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            else if (type == typeof(bool))
                writer.WriteBooleanValue((bool)value);
            else if (type == typeof(float))
                WriteFloat(writer, ((float)value).ToString("R", CultureInfo.InvariantCulture));
            else if (type == typeof(double))
                WriteFloat(writer, ((double)value).ToString("R", CultureInfo.InvariantCulture));
            else if (type == typeof(ulong))
                writer.WriteNumberValue((ulong)value);
            else if (type.IsPrimitive)
                writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            else if (SerializedFields.ElementType(type) is Type element)
            {
                writer.WriteStartArray();
                if (value is System.Collections.IEnumerable items)
                    foreach (var item in items)
                        WriteValue(writer, item, element, depth);
                writer.WriteEndArray();
            }
            else
            {
                value ??= SerializedFields.CreateEmpty(type);
                if (value == null)
                {
                    writer.WriteStartObject();
                    writer.WriteEndObject();
                }
                else
                    WriteObject(writer, value, type, depth + 1);
            }
        }

        private static void WriteFloat(Utf8JsonWriter writer, string text)
        {
            if (text == "NaN" || text.Contains("Infinity") || text.Contains("∞"))
                writer.WriteStringValue(text);
            else
                writer.WriteRawValue(text.IndexOfAny(new[] { '.', 'E' }) < 0 ? text + ".0" : text);
        }
    }
}
