/*
 * Keeps inactive objects in lists keyed by a type string and hands them back before creating new
 * ones. Get takes the oldest pooled object and activates it; the prefab overloads fall back to
 * instantiating a prefab given directly or loaded by path. PutIntoPool detaches and deactivates an
 * object before storing it. Pooled objects are handled as GameObjects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class PoolManager : StaticBehaviour, IPool
    {
        private Dictionary<string, List<UnityEngine.Object>> poolDictionary =
            new Dictionary<string, List<UnityEngine.Object>>();

        public override StaticType StaticType { get { return StaticType.Pool; } }

        /// <summary>
        /// Creates and registers an empty list the first time a type string is seen, so callers
        /// never get null.
        /// </summary>
        List<UnityEngine.Object> GetList(string type)
        {
            List<UnityEngine.Object> list = null;
            if (!poolDictionary.TryGetValue(type, out list))
            {
                list = new List<UnityEngine.Object>();
                poolDictionary[type] = list;
            }
            return list;
        }

        public T Get<T>(string type, T prefab) where T : UnityEngine.Object
        {
            T value = Get<T>(type);
            if (value != null) return value;
            value = GameObject.Instantiate(prefab) as T;
            // Copying the prefab name drops the "(Clone)" suffix that Unity adds on Instantiate.
            value.name = prefab.name;
            return value;
        }

        public T Get<T>(string type, string prefab) where T : UnityEngine.Object
        {
            T value = Get<T>(type);
            if (value != null) return value;
            T pref = ResourcesLoader.Load<T>(prefab);
            value = GameObject.Instantiate(pref) as T;
            value.name = pref.name;
            return value;
        }

        public T Get<T>(string type) where T : UnityEngine.Object
        {
            var list = GetList(type);
            if (list.Count > 0)
            {
                Debug.LogWarning(type + "=>" + list.Count);
                // Taking from the front returns objects in the order they were pooled.
                var obj = list[0];
                list.RemoveAt(0);
                (obj as GameObject).SetActive(true);
                return obj as T;
            }
            return default(T);
        }

        public void PutIntoPool<T>(string type, T obj) where T : UnityEngine.Object
        {
            var g = obj as GameObject;
            g.GetComponent<Transform>().SetParent(null);
            g.SetActive(false);
            GetList(type).Add(obj);
        }
    }
}
