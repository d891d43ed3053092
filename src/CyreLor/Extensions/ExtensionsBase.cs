/*
 * Gives static access to services held in StaticContainer, to config collections through the
 * ReferencesContainer service and to profile data through the ProfileCommon service, plus string,
 * rounding, time and dictionary-parsing helpers. Lookups that find no service return null or
 * default, and calls that need a sender do nothing without one. Several methods call the
 * ExtensionsAccess wrappers, which route back here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Доступ к сервисам, конфигам и данным профиля; разбор сохранённых словарей.
    /// </summary>
    public static class ExtensionsBase
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Округление до целого.
        /// </summary>
        public static double Round(this double value)
        {
            // Math.Round uses banker's rounding, so 2.5 gives 2 and 3.5 gives 4.
            return Math.Round(value);
        }

        /// <summary>
        /// Текущее время в секундах (Unix).
        /// </summary>
        public static double CurrentTime()
        {
            // Dividing milliseconds by 1000.0 keeps the fraction; for example, 1500 ms gives 1.5.
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0;
        }

        /// <summary>
        /// Значение по ключу, приведённое к типу; default, если ключа нет.
        /// </summary>
        public static T Extract<T>(Dictionary<string, object> dictionary, string key)
        {
            // A null dictionary, a null key, an absent key or a stored null all give default.
            if (dictionary == null || key == null || !dictionary.TryGetValue(key, out var value) || value == null)
                return default;
            if (value is T result)
                return result;
            var type = typeof(T);
            // Enums go through a long, so a stored 2L or "2" becomes the enum value 2.
            if (type.IsEnum)
                return (T)Enum.ToObject(type, System.Convert.ToInt64(value));
            // Invariant culture keeps numbers locale-independent; for example, 1.5 becomes "1.5",
            // not "1,5".
            if (type == typeof(string))
                return (T)(object)System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            // Other convertible pairs go through ChangeType; a stored long 3 read as int gives 3,
            // but 5000000000 read as int throws OverflowException.
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
                return (T)System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            // A stored list becomes a new List<T>, with each item converted to the element type
            // unless it is null or already fits.
            if (value is System.Collections.IEnumerable items && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (System.Collections.IList)Activator.CreateInstance(type);
                var element = type.GetGenericArguments()[0];
                foreach (var item in items)
                    list.Add(item == null || element.IsInstanceOfType(item) ? item : System.Convert.ChangeType(item, element, System.Globalization.CultureInfo.InvariantCulture));
                return (T)list;
            }
            // Anything else logs an error naming the key and both types, then returns default.
            Debug.LogErrorFormat("Extract: '{0}' is {1}, not {2}", key, value.GetType().Name, type.Name);
            return default;
        }

        /// <summary>
        /// Список конфигов как список указанного типа.
        /// </summary>
        public static List<T> Convert<T>(this IEnumerable<IReference> references)
        {
            // Each item is cast with (T), so a wrong type throws InvalidCastException; the result
            // is always a new list.
            var list = new List<T>();
            foreach (var item in references)
                list.Add((T)item);
            return list;
        }

        public static IStatic Instance(this StaticType type)
        {
            return StaticContainer.Get(type);
        }

        public static T Instance<T>(StaticType type)
        {
            // Returns default both when no service is registered and when the service is not a T.
            return StaticContainer.Get(type) is T instance ? instance : default;
        }

        public static bool Exists(this StaticType type)
        {
            return StaticContainer.Get(type) != null;
        }

        /// <summary>
        /// Does nothing when the service is absent or is not an ISender.
        /// </summary>
        public static void AddSubscriber(StaticType type, ISubscriber subscriber)
        {
            (StaticContainer.Get(type) as ISender)?.AddSubscriber(subscriber);
        }

        public static void RemoveSubscriber(this StaticType type, ISubscriber subscriber)
        {
            (StaticContainer.Get(type) as ISender)?.RemoveSubscriber(subscriber);
        }

        public static void Reaction(this StaticType type, Message message, params object[] parameters)
        {
            // Reaction reaches any IStatic, while Event below needs an ISender.
            StaticContainer.Get(type)?.Reaction(message, parameters);
        }

        public static void Event(this StaticType type, Message message, params object[] parameters)
        {
            (StaticContainer.Get(type) as ISender)?.Event(message, parameters);
        }

        public static void AddSubscriber(this ISubscriber subscriber, StaticType type)
        {
            type.AddSubscriber(subscriber);
        }

        public static void RemoveSubscriber(this ISubscriber subscriber, StaticType type)
        {
            type.RemoveSubscriber(subscriber);
        }

        /// <summary>
        /// behaviour is not used; it only lets a component write this.AddSubscriber(type,
        /// subscriber).
        /// </summary>
        public static void AddSubscriber(this MonoBehaviour behaviour, StaticType type, ISubscriber subscriber)
        {
            type.AddSubscriber(subscriber);
        }

        public static void RemoveSubscriber(this MonoBehaviour behaviour, StaticType type, ISubscriber subscriber)
        {
            type.RemoveSubscriber(subscriber);
        }

        public static T Instance<T>(this MonoBehaviour behaviour, StaticType type)
        {
            return type.Instance<T>();
        }

        public static T GetRefs<T>(ReferenceType type) where T : ReferenceCollection
        {
            return StaticType.ReferencesContainer.Instance<IReferencesContainer>()?.GetRefs<T>(type);
        }

        public static T GetRef<T>(this ReferenceType type, string id) where T : IReference
        {
            // Fetches the collection as the base ReferenceCollection and lets its GetRef<T> find
            // the item by id; an absent collection gives default.
            var collection = type.GetRefs<ReferenceCollection>();
            return collection == null ? default : collection.GetRef<T>(id);
        }

        public static T GetDatas<T>(ReferenceType type) where T : DataCollection
        {
            // Profile data comes from the ProfileCommon service treated as an IPayer, giving null
            // when that service is absent or is not an IPayer.
            return StaticType.ProfileCommon.Instance<IPayer>()?.GetDatas<T>(type);
        }

        public static T GetData<T>(ReferenceType type, string id) where T : Data
        {
            // Chains GetDatas and then GetItem, so an absent profile or collection yields null.
            return type.GetDatas<DataCollection>()?.GetItem<T>(id);
        }
    }
}
