// Stand-in for Unity's player loop: the scene's objects, the MonoBehaviour life cycle in Unity's order, coroutines,
// Invoke, fixed steps and destruction at the end of the frame. Headless and deterministic: a frame is a fixed step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private static readonly List<GameObject> sceneObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<(Object target, float time)> destroys = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static float fixedAccumulator;

        public static readonly List<string> Errors = new List<string>();

        public static IEnumerable<GameObject> SceneObjects => sceneObjects.ToArray();

        private class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Repeat;
        }

        // Runs one frame: Start, fixed steps (and triggers), Start of what they created, Update, Invoke, coroutines,
        // LateUpdate, end of frame, destruction.
        public static void Frame()
        {
            Time.Advance();
            foreach (var mb in behaviours.ToArray())
                StartIfReady(mb);
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                ForEachRunning("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime, fixedAccumulator < Time.fixedDeltaTime);
                StepCoroutines(Coroutine.Kind.FixedUpdate);
            }
            foreach (var mb in behaviours.ToArray())
                StartIfReady(mb);
            ForEachRunning("Update");
            foreach (var entry in invokes.Where(e => e.Due <= Time.time).ToArray())
            {
                if (entry.Owner == null)
                {
                    invokes.Remove(entry);
                    continue;
                }
                if (entry.Repeat > 0f)
                    entry.Due += entry.Repeat;
                else
                    invokes.Remove(entry);
                CallMessage(entry.Owner, entry.Method, null);
            }
            StepCoroutines(Coroutine.Kind.Frame);
            ForEachRunning("LateUpdate");
            StepCoroutines(Coroutine.Kind.EndOfFrame);
            foreach (var d in destroys.Where(d => d.time <= Time.time).ToArray())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
        }

        // Runs frames for the given game time (scaled by Time.timeScale; at least one frame).
        public static void Run(float seconds)
        {
            var end = Time.unscaledTime + seconds;
            do
                Frame();
            while (Time.unscaledTime < end - 1e-4f);
        }

        // Ends every object and restarts time: each test and run begins with an empty scene.
        public static void Reset()
        {
            foreach (var go in sceneObjects.Where(g => g.transform.parent == null).ToArray())
                DestroyNow(go);
            sceneObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Errors.Clear();
            fixedAccumulator = 0f;
            Time.Reset();
            Input.Reset();
            Random.InitState(0);
            Physics.Reset();
            Resources.ClearCache();
            SceneManagement.SceneManager.Reset();
        }

        internal static void Register(GameObject go)
        {
            if (!sceneObjects.Contains(go))
                sceneObjects.Add(go);
        }

        private static void StartIfReady(MonoBehaviour mb)
        {
            if (mb.started || !mb.awoken || mb.destroyed || !mb.isActiveAndEnabled)
                return;
            mb.started = true;
            var result = Call(mb, "Start");
            if (result is IEnumerator routine)
                StartCoroutine(mb, routine);
        }

        private static void ForEachRunning(string method)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                    Call(mb, method);
        }

        // --- life cycle -------------------------------------------------------------------------------------------

        internal static void ComponentAdded(Component component)
        {
            if (component is MonoBehaviour mb && !component.gameObject.isAsset)
            {
                behaviours.Add(mb);
                if (component.gameObject.activeInHierarchy)
                    Wake(mb);
            }
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                Call(mb, "OnEnable");
        }

        internal static void ActivityChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset || go.activeInHierarchy == wasActive)
                return;
            if (wasActive)
                Deactivate(go, true);
            else
                Activate(go);
        }

        private static void Activate(GameObject go)
        {
            if (!go.activeSelf || go.destroyed)
                return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (!mb.destroyed && go.activeInHierarchy)
                    Wake(mb);
            foreach (var source in go.components.OfType<AudioSource>().ToArray())
                source.Activated();
            foreach (var child in go.transform.children.ToArray())
                Activate(child.gameObject);
        }

        // The object that was set inactive itself, then those of its children that were active.
        private static void Deactivate(GameObject go, bool setInactive = false)
        {
            if (!go.activeSelf && !setInactive)
                return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.awoken && mb.enabled && !mb.destroyed)
                    Call(mb, "OnDisable");
                StopCoroutines(mb);
            }
            foreach (var child in go.transform.children.ToArray())
                Deactivate(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour mb) || !mb.awoken || mb.gameObject.isAsset || !mb.gameObject.activeInHierarchy)
                return;
            Call(mb, mb.enabled ? "OnEnable" : "OnDisable");
        }

        // Brings a hierarchy built silently (by the prefab loader or the cloner) into the scene, then wakes it.
        internal static void Spawn(GameObject root, Transform parent, Action<GameObject> placement = null)
        {
            root.transform.AttachSilently(parent);
            var asset = parent != null && parent.gameObject.isAsset;
            MoveToScene(root, asset);
            placement?.Invoke(root);
            if (!asset && root.activeInHierarchy)
                Activate(root);
        }

        internal static void MoveToScene(GameObject go, bool asset)
        {
            go.isAsset = asset;
            if (asset)
                sceneObjects.Remove(go);
            else
            {
                Register(go);
                foreach (var mb in go.components.OfType<MonoBehaviour>())
                    if (!behaviours.Contains(mb))
                        behaviours.Add(mb);
            }
            foreach (var child in go.transform.children)
                MoveToScene(child.gameObject, asset);
        }

        internal static void ScheduleDestroy(Object target, float t)
        {
            destroys.Add((target, Time.time + Math.Max(0f, t)));
        }

        internal static void DestroyNow(Object target)
        {
            if (target.destroyed)
                return;
            if (target is GameObject go)
            {
                if (go.activeInHierarchy)
                    Deactivate(go);
                DestroyHierarchy(go);
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (target is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy)
                        Call(mb, "OnDisable");
                    EndBehaviour(mb);
                }
                // A Transform is removed here like any component, unlike Unity, which refuses to
                // destroy a Transform and logs an error.
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
                target.destroyed = true;
        }

        // Unity runs every OnDestroy while the objects and their components are still whole; then they go.
        private static void DestroyHierarchy(GameObject go)
        {
            EndBehaviours(go);
            MarkDestroyed(go);
        }

        private static void EndBehaviours(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray())
                EndBehaviours(child.gameObject);
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                    EndBehaviour(mb);
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray())
                MarkDestroyed(child.gameObject);
            foreach (var c in go.components.ToArray())
                c.destroyed = true;
            go.destroyed = true;
            sceneObjects.Remove(go);
        }

        private static void EndBehaviour(MonoBehaviour mb)
        {
            if (mb.awoken && !mb.destroyed)
                Call(mb, "OnDestroy");
            StopCoroutines(mb);
            invokes.RemoveAll(e => e.Owner == mb);
            behaviours.Remove(mb);
        }

        // --- messages ---------------------------------------------------------------------------------------------

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found))
                return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
                    .OrderBy(m => m.GetParameters().Length)
                    .FirstOrDefault();
            methods[(type, name)] = found;
            return found;
        }

        private static object Call(MonoBehaviour mb, string name) => CallMessage(mb, name, null);

        // Calls a message method by name, with no argument or the given one; an exception is logged, as Unity does.
        public static object CallMessage(Object target, string name, object argument)
        {
            var method = FindMethod(target.GetType(), name);
            if (method == null)
                return null;
            try
            {
                var args = method.GetParameters().Length == 0 ? null : new[] { argument };
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // --- coroutines and Invoke --------------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (owner.gameObject.isAsset || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co == null)
                return;
            co.done = true;
            coroutines.Remove(co);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in coroutines.Where(c => c.owner == owner && c.routine == routine).ToArray())
                StopCoroutine(co);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.Where(c => c.owner == owner).ToArray())
                StopCoroutine(co);
        }

        private static void StepCoroutines(Coroutine.Kind kind)
        {
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.IsReady(kind))
                    Step(co);
        }

        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    StopCoroutine(co);
                    return;
                }
                if (co.done)
                    return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        StopCoroutine(co);
                        return;
                    }
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.Wait(top.Current);
                return;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(e => e.Owner == owner && (method == null || e.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Any(e => e.Owner == owner && (method == null || e.Method == method));
        }
    }
}
