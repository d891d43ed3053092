/*
 * A lazily created singleton that loads the prefab at "UI/Items/" plus the type's string form,
 * copies it under root and initializes its T component with the given parameters.
 */
using UnityEngine;

namespace CyreLor.UI
{
    /// <summary>
    /// Создаёт элементы интерфейса по UIItemType из префабов "UI/Items/&lt;тип&gt;" и инициализирует их параметрами.
    /// </summary>
    public class ItemsFactory
    {
        private const string ItemsPath = "UI/Items/";

        private static ItemsFactory instance;

        public static ItemsFactory Instance => instance ?? (instance = new ItemsFactory());

        public T Create<T>(UIItemType type, Transform root, params object[] parameters) where T : IUIItem
        {
            var prefab = Resources.Load<GameObject>(ItemsPath + type);
            // A missing prefab is logged and default(T) is returned, so callers must check the
            // result before using it.
            if (prefab == null)
            {
                Debug.LogErrorFormat("Item prefab '{0}' was not found!", type);
                return default;
            }
            var item = Object.Instantiate(prefab, root).GetComponent<T>();
            item?.Initialize(parameters);
            return item;
        }
    }
}
