// Stand-in for UnityEngine.Component: the part of a GameObject, with its lookups.
namespace UnityEngine
{
    /// <summary>
    /// Component sends its tag, CompareTag, lookup and SendMessage calls to the GameObject it is
    /// attached to. Behaviour adds an enabled flag whose real changes are reported to PlayerLoop,
    /// while SetEnabledSilently changes it without that report.
    /// </summary>
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get => owner;
            internal set => owner = value;
        }

        public Transform transform => owner?.transform;

        public override string name
        {
            get => owner != null ? owner.name : base.name;
            set
            {
                if (owner != null)
                    owner.name = value;
                else
                    base.name = value;
            }
        }

        public string tag
        {
            get => owner.tag;
            set => owner.tag = value;
        }

        public bool CompareTag(string value) => owner.CompareTag(value);

        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(System.Type type) => owner.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => owner.TryGetComponent(out component);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => owner.GetComponentsInParent<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => owner.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                PlayerLoop.EnabledChanged(this);
            }
        }

        internal void SetEnabledSilently(bool value) => isEnabled = value;

        public bool isActiveAndEnabled => isEnabled && owner != null && owner.activeInHierarchy;
    }
}
