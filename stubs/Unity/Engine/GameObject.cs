// Stand-in for UnityEngine.GameObject: components, activity in the hierarchy, layer, tag, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        private bool active = true;
        private readonly Transform ownTransform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var type in components)
                AddComponent(type);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            // Every object gets a RectTransform here, while Unity gives a plain Transform to
            // objects that are not UI.
            ownTransform = new RectTransform();
            ownTransform.gameObject = this;
            components.Add(ownTransform);
            if (!asset)
                PlayerLoop.Register(this);
        }

        public Transform transform => ownTransform;
        public GameObject gameObject => this;
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy);
        public bool isStatic { get; set; }

        public bool CompareTag(string value) => tag == value;

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            var before = activeInHierarchy;
            active = value;
            PlayerLoop.ActivityChanged(this, before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return ownTransform;
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            SerializedFields.CreateSerializableFields(component);
            components.Add(component);
            PlayerLoop.ComponentAdded(component);
            return component;
        }

        // Adds a component without running its life cycle: the prefab loader and the cloner fill its fields first.
        internal Component AddComponentSilently(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return ownTransform;
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null && !component.Equals(null);
        }

        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.isAsset)
                return;
            if (!includeInactive && go.isAsset && !go.active)
                return;
            found.AddRange(go.GetComponents<T>());
            foreach (var child in go.ownTransform.children.ToArray())
                Collect(child.gameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = ownTransform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null && !c.Equals(null))
                    return c;
            }
            return default;
        }

        /// <summary>
        /// The includeInactive argument is ignored: components on inactive parents are always
        /// returned, while Unity skips them unless includeInactive is true.
        /// </summary>
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (var t = ownTransform; t != null; t = t.parent)
                found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                var root = PlayerLoop.SceneObjects.FirstOrDefault(g => g.activeInHierarchy && g.transform.parent == null && g.name == parts[0]);
                return parts.Length == 1 ? root : root?.transform.Find(parts[1])?.gameObject;
            }
            return PlayerLoop.SceneObjects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            PlayerLoop.SceneObjects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        /// <summary>
        /// A name that no component has does nothing here, unlike Unity, which by default logs an
        /// error when a message has no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray())
                PlayerLoop.CallMessage(c, methodName, value);
        }
    }
}
