// Stand-in for UnityEngine.ScriptableObject: data assets, made in code or loaded by Resources from <path>.json.
using System;

namespace UnityEngine
{
    public abstract class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type))
            {
                Debug.LogError($"Instance of {type?.Name} couldn't be created because it is not a concrete ScriptableObject class.");
                return null;
            }
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            SerializedFields.CreateSerializableFields(instance);
            instance.Wake();
            return instance;
        }

        // Unity calls Awake and OnEnable when the object is created or loaded.
        internal void Wake()
        {
            PlayerLoop.CallMessage(this, "Awake", null);
            PlayerLoop.CallMessage(this, "OnEnable", null);
        }
    }
}
