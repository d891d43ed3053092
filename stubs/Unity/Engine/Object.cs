// Stand-in for UnityEngine.Object: names, ids, Destroy at the end of the frame, a destroyed object compares equal to null.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId;
        private readonly int instanceId = ++nextId;
        private string objectName = "";

        internal bool destroyed;

        public virtual string name
        {
            get => objectName;
            set => objectName = value ?? "";
        }

        public int GetInstanceID() => instanceId;

        public override string ToString() => $"{name} ({GetType().Name})";

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

        public override int GetHashCode() => instanceId;

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
                PlayerLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
                PlayerLoop.DestroyNow(obj);
        }

        /// <summary>
        /// Does nothing in this stub; Unity moves the object to a scene that survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        /// <summary>
        /// worldPositionStays is ignored here, while Unity uses it to keep the copy's world
        /// position under the new parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var copy = (T)Cloner.Clone(original, parent, go =>
            {
                go.transform.position = position;
                go.transform.rotation = rotation;
            });
            return copy;
        }

        public static Object Instantiate(Object original) => Cloner.Clone(original, null);

        public static T FindObjectOfType<T>() where T : class => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : class
        {
            var found = new List<T>();
            foreach (var go in PlayerLoop.SceneObjects)
            {
                if (!go.activeInHierarchy)
                    continue;
                if (typeof(T) == typeof(GameObject))
                {
                    found.Add(go as T);
                    continue;
                }
                foreach (var c in go.components)
                    if (c is T t && (!(c is Behaviour b) || b.enabled))
                        found.Add(t);
            }
            return found.ToArray();
        }
    }
}
