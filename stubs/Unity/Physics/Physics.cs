// Stand-in for UnityEngine.Physics and RaycastHit: plain and deterministic. At each fixed step (after FixedUpdate)
// rigidbodies move by their velocity; after the frame's last fixed step, the colliders' shapes that overlap send
// OnTriggerEnter/Exit and OnCollisionEnter/Exit as Unity does (a trigger needs a rigidbody or character controller on one
// side, a collision a non-kinematic rigidbody; to the collider's object and its rigidbody's; layers that the matrix
// ignores meet nothing). Contacts are looked for once a frame, by a sweep along x, so that hundreds of colliders stay
// cheap. Raycast and OverlapSphereNonAlloc test the same shapes, triggers included.
// Nothing pushes colliders apart and nothing falls; no OnTriggerStay/OnCollisionStay is sent (no script has one).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal float m_Distance;
        internal Collider m_Collider;

        public Vector3 point => m_Point;
        public float distance => m_Distance;
        public Collider collider => m_Collider;

        // The hit rigidbody's transform, else the collider's, as in Unity.
        public Transform transform => m_Collider == null ? null : (Physics.AttachedRigidbody(m_Collider)?.transform ?? m_Collider.transform);
    }

    public static class Physics
    {
        public const int AllLayers = -1;
        public const int DefaultRaycastLayers = -5;

        private struct Entry
        {
            public Collider Collider;
            public Shape Shape;
            public Rigidbody Body;
            public bool Moving; // a non-kinematic rigidbody
            public bool HasBody; // a rigidbody or a character controller
            public bool Trigger;
            public int Layer;
        }

        private class Contact
        {
            public Collider A, B;
            public Rigidbody BodyA, BodyB;
            public bool Trigger;
            public int Step; // the last step that met it
        }

        private static readonly List<Collider> colliders = new List<Collider>();
        private static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        private static readonly int[] ignored = new int[32];
        private static readonly List<int> sweep = new List<int>();
        private static readonly Dictionary<GameObject, Rigidbody> bodyObjects = new Dictionary<GameObject, Rigidbody>();
        private static readonly List<(Contact, string)> events = new List<(Contact, string)>();
        private static Entry[] entries = new Entry[64];
        private static int[] order = new int[64];
        private static float[] starts = new float[64];
        private static readonly List<(Contact, string)> entered = new List<(Contact, string)>();
        private static readonly List<long> ended = new List<long>();
        private static readonly Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();
        private static int steps;
        private static int nextId;

        internal static int Register(Collider collider)
        {
            colliders.Add(collider);
            return nextId++;
        }

        internal static void Register(Rigidbody body) => bodies.Add(body);

        // Each run and test begins with no colliders, bodies, contacts or ignored layers.
        internal static void Reset()
        {
            colliders.Clear();
            bodies.Clear();
            contacts.Clear();
            Array.Clear(ignored, 0, ignored.Length);
        }

        // The collision matrix as the project's settings give it: a game's start sets what its project ignores.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                ignored[layer1] |= 1 << layer2;
                ignored[layer2] |= 1 << layer1;
            }
            else
            {
                ignored[layer1] &= ~(1 << layer2);
                ignored[layer2] &= ~(1 << layer1);
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            direction = direction.normalized;
            foreach (var collider in colliders)
            {
                if (!Queried(collider, layerMask, out var shape))
                    continue;
                if (shape.Raycast(origin, direction, hitInfo.m_Collider == null ? maxDistance : hitInfo.m_Distance, out var distance)
                    && (hitInfo.m_Collider == null || distance < hitInfo.m_Distance))
                    hitInfo = new RaycastHit { m_Point = origin + direction * distance, m_Distance = distance, m_Collider = collider };
            }
            return hitInfo.m_Collider != null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        // Fills results with the colliders that touch the sphere, in the order of their creation, and returns their count.
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers)
        {
            var sphere = Shape.Core(position, position, radius);
            var count = 0;
            foreach (var collider in colliders)
            {
                if (count == results.Length)
                    break;
                if (Queried(collider, layerMask, out var shape) && sphere.BoundsOverlap(shape) && sphere.Overlaps(shape))
                    results[count++] = collider;
            }
            return count;
        }

        internal static Rigidbody AttachedRigidbody(Collider collider)
        {
            for (var t = collider.transform; t != null; t = t.parent)
            {
                var body = t.gameObject.GetComponent<Rigidbody>();
                if (body != null)
                    return body;
            }
            return null;
        }

        private static bool Queried(Collider collider, int layerMask, out Shape shape)
        {
            shape = default;
            return !collider.destroyed && (layerMask & (1 << collider.gameObject.layer)) != 0 && InScene(collider) && collider.GetShape(out shape);
        }

        private static bool InScene(Component c) => !c.destroyed && !c.gameObject.isAsset && c.gameObject.activeInHierarchy && (!(c is Collider collider) || collider.enabled);

        // One physics step, after the scripts' FixedUpdate: bodies move; at the frame's last step, contacts begin and end.
        internal static void Simulate(float deltaTime, bool findContacts)
        {
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);
            bodyObjects.Clear();
            foreach (var body in bodies)
            {
                if (!InScene(body))
                    continue;
                if (!body.isKinematic)
                    body.Step(deltaTime);
                bodyObjects[body.gameObject] = body;
            }
            if (!findContacts)
                return;
            var count = 0;
            foreach (var collider in colliders)
            {
                if (!InScene(collider) || !collider.GetShape(out var shape))
                    continue;
                Rigidbody body = null;
                for (var t = collider.transform; t != null && body == null; t = t.parent)
                    bodyObjects.TryGetValue(t.gameObject, out body);
                if (count == entries.Length)
                {
                    Array.Resize(ref entries, count * 2);
                    Array.Resize(ref order, count * 2);
                    Array.Resize(ref starts, count * 2);
                }
                entries[count] = new Entry
                {
                    Collider = collider, Shape = shape, Body = body, Layer = collider.gameObject.layer, Trigger = collider.isTrigger,
                    Moving = body != null && !body.isKinematic, HasBody = body != null || collider is CharacterController
                };
                order[count] = count;
                starts[count] = shape.Min.x;
                count++;
            }
            Array.Sort(starts, order, 0, count);

            // The sweep along x: each collider against those before it whose bounds still reach it.
            steps++;
            events.Clear();
            entered.Clear();
            sweep.Clear();
            for (var i = 0; i < count; i++)
            {
                ref var a = ref entries[order[i]];
                var kept = 0;
                for (var k = 0; k < sweep.Count; k++)
                    if (entries[sweep[k]].Shape.Max.x >= a.Shape.Min.x)
                        sweep[kept++] = sweep[k];
                sweep.RemoveRange(kept, sweep.Count - kept);
                foreach (var j in sweep)
                {
                    ref var b = ref entries[j];
                    if (!a.Shape.BoundsOverlap(b.Shape) || (a.Body is object && ReferenceEquals(a.Body, b.Body)) || (ignored[a.Layer] & (1 << b.Layer)) != 0)
                        continue;
                    var trigger = a.Trigger || b.Trigger;
                    if (!(trigger ? a.HasBody || b.HasBody : a.Moving || b.Moving) || !a.Shape.Overlaps(b.Shape))
                        continue;
                    var swap = a.Collider.id > b.Collider.id;
                    ref var first = ref swap ? ref b : ref a;
                    ref var second = ref swap ? ref a : ref b;
                    var key = ((long)first.Collider.id << 32) | (uint)second.Collider.id;
                    if (contacts.TryGetValue(key, out var contact) && contact.Trigger == trigger)
                    {
                        contact.Step = steps;
                        continue;
                    }
                    if (contact != null)
                        events.Add((contact, contact.Trigger ? "OnTriggerExit" : "OnCollisionExit"));
                    contact = new Contact { A = first.Collider, B = second.Collider, BodyA = first.Body, BodyB = second.Body, Trigger = trigger, Step = steps };
                    contacts[key] = contact;
                    entered.Add((contact, trigger ? "OnTriggerEnter" : "OnCollisionEnter"));
                }
                sweep.Add(order[i]);
            }
            // Contacts not met this step end: with OnTriggerExit/OnCollisionExit while both are still in the scene.
            ended.Clear();
            foreach (var pair in contacts)
            {
                if (pair.Value.Step == steps)
                    continue;
                ended.Add(pair.Key);
                if (InScene(pair.Value.A) && InScene(pair.Value.B))
                    events.Add((pair.Value, pair.Value.Trigger ? "OnTriggerExit" : "OnCollisionExit"));
            }
            foreach (var key in ended)
                contacts.Remove(key);
            events.AddRange(entered);
            foreach (var (contact, message) in events.ToArray())
            {
                Send(contact.A, contact.BodyA, message, contact.Trigger ? (object)contact.B : new Collision { m_Collider = contact.B });
                Send(contact.B, contact.BodyB, message, contact.Trigger ? (object)contact.A : new Collision { m_Collider = contact.A });
            }
        }

        // To the collider's object and, when it is another, its rigidbody's; disabled scripts get it too, as in Unity.
        private static void Send(Collider self, Rigidbody body, string message, object other)
        {
            if (self == null)
                return;
            self.gameObject.SendMessage(message, other);
            if (body != null && body.gameObject != self.gameObject)
                body.gameObject.SendMessage(message, other);
        }
    }
}
