// Stand-in for Unity's serialization rules: which fields are serialized, and the serializable values Unity creates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class SerializedFields
    {
        private static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        // Public fields and [SerializeField] fields, of this class and its bases, that are of a serializable type.
        public static FieldInfo[] Of(Type type)
        {
            if (cache.TryGetValue(type, out var fields))
                return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(IsSerialized));
            return cache[type] = list.ToArray();
        }

        public static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsLiteral || field.IsNotSerialized)
                return false;
            if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                return false;
            return IsSerializable(field.FieldType);
        }

        public static bool IsSerializable(Type type)
        {
            var element = ElementType(type);
            if (element != null)
                return ElementType(element) == null && IsSerializableValue(element);
            return IsSerializableValue(type);
        }

        private static bool IsSerializableValue(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
                return true;
            if (type.Assembly == typeof(object).Assembly) // the runtime's own classes (Dictionary, HashSet...): Unity never serializes them
                return false;
            if (type.IsInterface || type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && !type.IsDefined(typeof(SerializableAttribute), false))
                return false;
            return type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type);
        }

        // The element type of an array or List<T>, else null.
        public static Type ElementType(Type type)
        {
            if (type.IsArray)
                return type.GetElementType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return type.GetGenericArguments()[0];
            return null;
        }

        public static bool IsPlainClass(Type type) =>
            !type.IsValueType && type != typeof(string) && !typeof(Object).IsAssignableFrom(type) && ElementType(type) == null;

        // Unity never leaves a serialized list or [Serializable] class null: it creates them with the object.
        public static void CreateSerializableFields(object target, int depth = 0)
        {
            if (depth > 7)
                return;
            foreach (var field in Of(target.GetType()))
            {
                var value = field.GetValue(target);
                if (value == null)
                {
                    value = CreateEmpty(field.FieldType);
                    if (value == null)
                        continue;
                    field.SetValue(target, value);
                }
                else if (value is IList list && !(value is Array))
                    continue;
                if (IsPlainClass(field.FieldType) && !field.FieldType.IsAbstract)
                    CreateSerializableFields(value, depth + 1);
            }
        }

        public static object CreateEmpty(Type type)
        {
            if (type.IsArray)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (ElementType(type) != null)
                return Activator.CreateInstance(type);
            if (IsPlainClass(type) && !type.IsAbstract)
                return New(type);
            return null;
        }

        // Unity's serializer: the parameterless constructor where there is one, else an object with no constructor run.
        public static object New(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
