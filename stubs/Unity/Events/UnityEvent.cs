// Stand-in for UnityEngine.Events: listeners added in code, and persistent calls set in a prefab (as the inspector does).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public enum PersistentListenerMode
    {
        EventDefined,
        Void,
        Object,
        Int,
        Float,
        String,
        Bool
    }

    // One call set in the inspector: a method of a target, with no argument, the event's own, or one fixed argument.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public PersistentListenerMode mode;
        public Object objectArgument;
        public int intArgument;
        public float floatArgument;
        public string stringArgument;
        public bool boolArgument;

        private object Argument
        {
            get
            {
                switch (mode)
                {
                    case PersistentListenerMode.Object: return objectArgument;
                    case PersistentListenerMode.Int: return intArgument;
                    case PersistentListenerMode.Float: return floatArgument;
                    case PersistentListenerMode.String: return stringArgument;
                    case PersistentListenerMode.Bool: return boolArgument;
                    default: return null;
                }
            }
        }

        /// <summary>
        /// Persistent calls here have no call state, so each one with a target and method name
        /// runs. Unity skips a call whose state is Off.
        /// </summary>
        internal void Invoke(object[] eventArguments)
        {
            if (target == null || string.IsNullOrEmpty(methodName))
                return;
            var args = mode == PersistentListenerMode.Void ? new object[0]
                : mode == PersistentListenerMode.EventDefined ? eventArguments
                : new[] { Argument };
            var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(m => m.Name == methodName && m.GetParameters().Length == args.Length)
                .FirstOrDefault(m => m.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i])
                    || p.ParameterType.IsEnum && args[i] is int).All(ok => ok));
            if (method == null)
            {
                Debug.LogError($"UnityEvent: no method {methodName} with {args.Length} argument(s) on {target}");
                return;
            }
            var parameters = method.GetParameters();
            for (var i = 0; i < args.Length; i++)
                if (parameters[i].ParameterType.IsEnum && args[i] is int n)
                    args[i] = Enum.ToObject(parameters[i].ParameterType, n);
            method.Invoke(target, args);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public int GetPersistentEventCount() => persistentCalls.Count;

        public string GetPersistentMethodName(int index) => persistentCalls[index].methodName;

        public Object GetPersistentTarget(int index) => persistentCalls[index].target;

        public void AddPersistentCall(PersistentCall call) => persistentCalls.Add(call);

        protected void InvokePersistent(params object[] arguments)
        {
            foreach (var call in persistentCalls.ToArray())
            {
                try
                {
                    call.Invoke(arguments);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            InvokePersistent();
            foreach (var listener in listeners.ToArray())
                listener();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (var listener in listeners.ToArray())
                listener(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        private readonly List<UnityAction<T0, T1>> listeners = new List<UnityAction<T0, T1>>();

        public void AddListener(UnityAction<T0, T1> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokePersistent(arg0, arg1);
            foreach (var listener in listeners.ToArray())
                listener(arg0, arg1);
        }
    }
}
