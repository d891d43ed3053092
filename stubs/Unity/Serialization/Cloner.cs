// Stand-in for Unity's Instantiate: deep-copies a hierarchy's serialized state and re-points references inside the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent, Action<GameObject> placement = null)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var root = CopyObjects(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform))
                {
                    // Unity's Instantiate also calls OnBeforeSerialize on the original's receivers
                    // before copying. This stub calls only OnAfterDeserialize: on each copied
                    // component here, and on copied nested values in CopyValue.
                    CopyFields(from, pair.Value, map);
                    (pair.Value as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                }
            PlayerLoop.Spawn(root, parent, placement);
            return map[original];
        }

        private static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, true) { layer = source.layer, tag = source.tag };
            if (!source.activeSelf)
                copy.SetActive(false);
            map[source] = copy;
            var from = (RectTransform)source.transform;
            var to = (RectTransform)copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            to.anchorMin = from.anchorMin;
            to.anchorMax = from.anchorMax;
            to.pivot = from.pivot;
            map[from] = to;
            foreach (var component in source.components)
            {
                if (component is Transform || component.destroyed)
                    continue;
                var c = copy.AddComponentSilently(component.GetType());
                if (component is Behaviour b)
                    ((Behaviour)c).SetEnabledSilently(b.enabled);
                map[component] = c;
            }
            foreach (var child in source.transform.children)
                CopyObjects(child.gameObject, map).transform.AttachSilently(to);
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var field in SerializedFields.Of(from.GetType()))
                field.SetValue(to, CopyValue(field.GetValue(from), field.FieldType, map));
        }

        public static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
                return obj != null && map.TryGetValue(obj, out var mapped) ? mapped : value;
            if (value == null)
                return SerializedFields.CreateEmpty(type);
            var valueType = value.GetType();
            if (valueType.IsPrimitive || valueType.IsEnum || value is string)
                return value;
            if (value is Array array)
            {
                var element = valueType.GetElementType();
                var copy = Array.CreateInstance(element, array.Length);
                for (var i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), element, map), i);
                return copy;
            }
            var listElement = SerializedFields.ElementType(valueType);
            if (listElement != null)
            {
                var copy = (IList)Activator.CreateInstance(valueType);
                foreach (var item in (IList)value)
                    copy.Add(CopyValue(item, listElement, map));
                return copy;
            }
            var result = SerializedFields.New(valueType);
            CopyFields(value, result, map);
            if (value is ISerializationCallbackReceiver)
                ((ISerializationCallbackReceiver)result).OnAfterDeserialize();
            return result;
        }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
