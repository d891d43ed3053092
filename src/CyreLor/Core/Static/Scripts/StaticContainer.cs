/*
 * Holds one service per StaticType in a shared static dictionary; Set registers a service or, when
 * given null, unregisters it, and ExtensionsBase reaches every service through Get.
 */
using System.Collections.Generic;

namespace CyreLor
{
    /// <summary>
    /// Контейнер сервисов по их StaticType.
    /// </summary>
    public static class StaticContainer
    {
        private static readonly Dictionary<StaticType, IStatic> instances = new Dictionary<StaticType, IStatic>();

        public static void Set(StaticType type, IStatic instance)
        {
            if (instance == null)
                instances.Remove(type);
            else
                instances[type] = instance;
        }

        public static IStatic Get(StaticType type)
        {
            instances.TryGetValue(type, out var instance);
            // Unity's == reports a destroyed object as null, so a destroyed service reads as
            // absent here even though its entry stays in the dictionary.
            return instance is UnityEngine.Object unityObject && unityObject == null ? null : instance;
        }
    }
}
