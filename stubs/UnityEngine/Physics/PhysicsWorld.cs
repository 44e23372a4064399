// Stand-in for Unity's physics step (Unity engine): moves bodies and raises trigger/collision messages, no contact solving.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class PhysicsWorld
    {
        /// <summary>An unordered pair of colliders, compared by reference.</summary>
        internal readonly struct Pair : IEquatable<Pair>
        {
            public readonly object A;
            public readonly object B;

            public Pair(object a, object b) { A = a; B = b; }

            public bool Equals(Pair other)
            {
                return (ReferenceEquals(A, other.A) && ReferenceEquals(B, other.B)) || (ReferenceEquals(A, other.B) && ReferenceEquals(B, other.A));
            }

            public override bool Equals(object obj) { return obj is Pair p && Equals(p); }

            public override int GetHashCode() { return RuntimeHelpers.GetHashCode(A) ^ RuntimeHelpers.GetHashCode(B); }
        }

        private sealed class Contact2D
        {
            public Collider2D a, b;
            public bool trigger;
            public Vector2 point, normal; // normal from b to a
        }

        private sealed class Contact3D
        {
            public Collider a, b;
            public bool trigger;
            public Vector3 point, normal; // normal from b to a
        }

        private static Dictionary<Pair, Contact2D> contacts2D = new Dictionary<Pair, Contact2D>();
        private static Dictionary<Pair, Contact3D> contacts3D = new Dictionary<Pair, Contact3D>();

        static PhysicsWorld()
        {
            Frames.ResetHooks += Reset;
        }

        /// <summary>Makes sure Reset is hooked once any physics setting is touched.</summary>
        internal static void Hook() { }

        /// <summary>Forgets every contact and puts the physics settings back to Unity's defaults (run by Frames.Reset).</summary>
        internal static void Reset()
        {
            contacts2D.Clear();
            contacts3D.Clear();
            Physics2D.ResetSettings();
            Physics.ResetSettings();
        }

        /// <summary>One fixed step: bodies move, then overlaps raise OnTrigger/OnCollision Enter, Stay and Exit.</summary>
        public static void Step(float dt)
        {
            Integrate2D(dt);
            Integrate3D(dt);
            Contacts2DStep();
            Contacts3DStep();
        }

        // ---------------------------------------------------------------- bodies

        private static void Integrate2D(float dt)
        {
            foreach (Rigidbody2D rb in Registry.Components<Rigidbody2D>(false))
            {
                if (rb == null || !rb.simulated || !rb.gameObject.activeInHierarchy || rb.bodyType == RigidbodyType2D.Static)
                {
                    if (rb != null) { rb.force = Vector2.zero; rb.torque = 0f; }
                    continue;
                }
                Vector2 v = rb.velocity;
                float w = rb.angularVelocity;
                if (rb.bodyType == RigidbodyType2D.Dynamic)
                {
                    v += (Physics2D.gravity * rb.gravityScale + rb.force / rb.mass) * dt;
                    v *= 1f / (1f + dt * rb.drag);
                    if (rb.torque != 0f) w += rb.torque / rb.Inertia * Mathf.Rad2Deg * dt;
                    w *= 1f / (1f + dt * rb.angularDrag);
                    RigidbodyConstraints2D c = rb.constraints;
                    if ((c & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0f;
                    if ((c & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0f;
                    if ((c & RigidbodyConstraints2D.FreezeRotation) != 0) w = 0f;
                    rb.velocity = v;
                    rb.angularVelocity = w;
                }
                rb.force = Vector2.zero;
                rb.torque = 0f;
                if (v.x != 0f || v.y != 0f) rb.position = rb.position + v * dt;
                if (w != 0f) rb.transform.rotation = Quaternion.AngleAxis(w * dt, Vector3.forward) * rb.transform.rotation;
            }
        }

        private static void Integrate3D(float dt)
        {
            foreach (Rigidbody rb in Registry.Components<Rigidbody>(false))
            {
                if (rb == null) continue;
                bool moves = !rb.isKinematic && rb.gameObject.activeInHierarchy;
                Vector3 force = rb.force, torque = rb.torque, dv = rb.velocityChange, dw = rb.angularVelocityChange;
                rb.force = rb.torque = rb.velocityChange = rb.angularVelocityChange = Vector3.zero;
                if (!moves) continue;
                Vector3 v = rb.velocity + dv + ((rb.useGravity ? Physics.gravity : Vector3.zero) + force / rb.mass) * dt;
                v *= Mathf.Max(0f, 1f - dt * rb.drag);
                Vector3 w = rb.angularVelocity + dw + torque / rb.Inertia * dt;
                w *= Mathf.Max(0f, 1f - dt * rb.angularDrag);
                if (w.magnitude > rb.maxAngularVelocity) w = w.normalized * rb.maxAngularVelocity;
                RigidbodyConstraints c = rb.constraints;
                if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
                if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
                if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
                if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
                if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
                if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
                rb.velocity = v;
                rb.angularVelocity = w;
                if (v != Vector3.zero) rb.position = rb.position + v * dt;
                float angle = w.magnitude * dt * Mathf.Rad2Deg;
                if (angle > 0f) rb.transform.rotation = Quaternion.AngleAxis(angle, w.normalized) * rb.transform.rotation;
            }
        }

        // ---------------------------------------------------------------- 2D contacts

        /// <summary>Enabled colliders on active objects whose body (if any) is simulated.</summary>
        internal static List<Collider2D> LiveColliders2D()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in Registry.Components<Collider2D>(false))
            {
                if (c == null || !c.IsLive) continue;
                Rigidbody2D rb = c.attachedRigidbody;
                if (rb != null && !rb.simulated) continue;
                list.Add(c);
            }
            return list;
        }

        internal static List<Collider2D> CollidersOf(Rigidbody2D rb)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in rb.GetComponentsInChildren<Collider2D>())
                if (c.attachedRigidbody == rb) list.Add(c);
            return list;
        }

        private static RigidbodyType2D TypeOf(Rigidbody2D rb) { return rb != null ? rb.bodyType : RigidbodyType2D.Static; }

        /// <summary>Whether Unity would report contacts between the two colliders, and of which kind.</summary>
        private static bool CanInteract2D(Collider2D a, Collider2D b, out bool trigger)
        {
            trigger = a.isTrigger || b.isTrigger;
            if (ReferenceEquals(a, b)) return false;
            Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            if (ra != null && ReferenceEquals(ra, rb)) return false;
            if (Physics2D.GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) return false;
            if (Physics2D.ignoredPairs.Count > 0 && Physics2D.ignoredPairs.Contains(new Pair(a, b))) return false;
            RigidbodyType2D ta = TypeOf(ra), tb = TypeOf(rb);
            if (ta == RigidbodyType2D.Static && tb == RigidbodyType2D.Static) return false;
            if (trigger) return true;
            return ta == RigidbodyType2D.Dynamic || tb == RigidbodyType2D.Dynamic;
        }

        internal static bool Touching2D(Collider2D a, Collider2D b)
        {
            if (!a.IsLive || !b.IsLive || !CanInteract2D(a, b, out _)) return false;
            return Geometry2D.Overlaps(a.GetShape(), b.GetShape());
        }

        private static bool BoundsMeet(Vector4 a, Vector4 b)
        {
            return a.x <= b.z && b.x <= a.z && a.y <= b.w && b.y <= a.w;
        }

        private static Vector4 Box(Shape2D s)
        {
            Vector4 box = new Vector4(float.MaxValue, float.MaxValue, float.MinValue, float.MinValue);
            foreach (Vector2 p in s.core)
            {
                box.x = Mathf.Min(box.x, p.x); box.y = Mathf.Min(box.y, p.y);
                box.z = Mathf.Max(box.z, p.x); box.w = Mathf.Max(box.w, p.y);
            }
            float r = s.radius + 1e-4f;
            return new Vector4(box.x - r, box.y - r, box.z + r, box.w + r);
        }

        private static void Contacts2DStep()
        {
            List<Collider2D> colliders = LiveColliders2D();
            int n = colliders.Count;
            Shape2D[] shapes = new Shape2D[n];
            Vector4[] boxes = new Vector4[n];
            for (int i = 0; i < n; i++)
            {
                shapes[i] = colliders[i].GetShape();
                if (shapes[i].IsValid) boxes[i] = Box(shapes[i]);
            }
            Dictionary<Pair, Contact2D> current = new Dictionary<Pair, Contact2D>();
            for (int i = 0; i < n; i++)
            {
                if (!shapes[i].IsValid) continue;
                for (int j = i + 1; j < n; j++)
                {
                    if (!shapes[j].IsValid || !BoundsMeet(boxes[i], boxes[j])) continue;
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!CanInteract2D(a, b, out bool trigger)) continue;
                    Geometry2D.Separation(shapes[i], shapes[j], out float distance, out Vector2 normal, out Vector2 pa, out Vector2 pb);
                    if (distance > 1e-5f) continue;
                    current[new Pair(a, b)] = new Contact2D { a = a, b = b, trigger = trigger, normal = normal, point = (pa + pb) * 0.5f };
                }
            }

            List<Action> events = new List<Action>();
            foreach (KeyValuePair<Pair, Contact2D> kv in current)
            {
                Contact2D now = kv.Value;
                if (contacts2D.TryGetValue(kv.Key, out Contact2D before))
                {
                    if (before.trigger == now.trigger) { events.Add(() => Send2D(now, "Stay", true)); continue; }
                    events.Add(() => Send2D(before, "Exit", false));
                }
                events.Add(() => Send2D(now, "Enter", true));
            }
            foreach (KeyValuePair<Pair, Contact2D> kv in contacts2D)
            {
                Contact2D before = kv.Value;
                if (!current.ContainsKey(kv.Key)) events.Add(() => Send2D(before, "Exit", false));
            }
            contacts2D = current;
            foreach (Action e in events) e();
        }

        private static Vector2 VelocityOf(Rigidbody2D rb) { return rb != null ? rb.velocity : Vector2.zero; }

        private static void Send2D(Contact2D c, string phase, bool withContact)
        {
            if (c.trigger)
            {
                string message = "OnTrigger" + phase + "2D";
                Deliver(c.a, Body2D(c.a), message, c.b);
                Deliver(c.b, Body2D(c.b), message, c.a);
                return;
            }
            string name = "OnCollision" + phase + "2D";
            Rigidbody2D ra = Body2D(c.a), rb = Body2D(c.b);
            Vector2 relative = VelocityOf(rb) - VelocityOf(ra);
            // Each Enter or Stay collision message carries exactly one contact point, midway
            // between the nearest points of the two shapes, while Unity can report several points
            // for one pair, such as two for a box lying flat on another.
            Deliver(c.a, ra, name, new Collision2D(c.b, rb, withContact ? new[] { new ContactPoint2D(c.point, c.normal) } : new ContactPoint2D[0], relative));
            Deliver(c.b, rb, name, new Collision2D(c.a, ra, withContact ? new[] { new ContactPoint2D(c.point, -c.normal) } : new ContactPoint2D[0], -relative));
        }

        /// <summary>Sends the message to the collider's object and, like Unity, to its body's object when that is another one.</summary>
        private static void Deliver(Component collider, Component body, string message, object arg)
        {
            if (collider == null) return;
            GameObject go = collider.gameObject;
            if (go != null) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (body != null && !ReferenceEquals(body.gameObject, go) && body.gameObject != null)
                body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        private static Rigidbody2D Body2D(Collider2D c) { return c != null ? c.attachedRigidbody : null; }

        // ---------------------------------------------------------------- 3D contacts

        internal static List<Collider> LiveColliders3D()
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Registry.Components<Collider>(false))
                if (c != null && c.IsLive) list.Add(c);
            return list;
        }

        /// <summary>Triggers need a body on one side; collisions need a non-kinematic body on one side.</summary>
        private static bool CanInteract3D(Collider a, Collider b, out bool trigger)
        {
            trigger = a.isTrigger || b.isTrigger;
            Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            if (ra != null && ReferenceEquals(ra, rb)) return false;
            if (ra == null && rb == null) return false;
            if (trigger) return true;
            return (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
        }

        private static void Contacts3DStep()
        {
            List<Collider> colliders = LiveColliders3D();
            int n = colliders.Count;
            Shape3D[] shapes = new Shape3D[n];
            for (int i = 0; i < n; i++) shapes[i] = colliders[i].GetShape();
            Dictionary<Pair, Contact3D> current = new Dictionary<Pair, Contact3D>();
            for (int i = 0; i < n; i++)
            {
                if (!shapes[i].valid) continue;
                for (int j = i + 1; j < n; j++)
                {
                    if (!shapes[j].valid) continue;
                    Collider a = colliders[i], b = colliders[j];
                    if (!CanInteract3D(a, b, out bool trigger)) continue;
                    if (!Geometry3D.Overlap(shapes[i], shapes[j], out Vector3 normal, out Vector3 point)) continue;
                    current[new Pair(a, b)] = new Contact3D { a = a, b = b, trigger = trigger, normal = normal, point = point };
                }
            }

            List<Action> events = new List<Action>();
            foreach (KeyValuePair<Pair, Contact3D> kv in current)
            {
                Contact3D now = kv.Value;
                if (contacts3D.TryGetValue(kv.Key, out Contact3D before))
                {
                    if (before.trigger == now.trigger) { events.Add(() => Send3D(now, "Stay", true)); continue; }
                    events.Add(() => Send3D(before, "Exit", false));
                }
                events.Add(() => Send3D(now, "Enter", true));
            }
            foreach (KeyValuePair<Pair, Contact3D> kv in contacts3D)
            {
                Contact3D before = kv.Value;
                // A collider that was disabled, deactivated or destroyed since the last step also
                // gets Exit here, unlike Unity 3D, where deactivating or destroying a collider
                // inside a trigger raises no OnTriggerExit.
                if (!current.ContainsKey(kv.Key)) events.Add(() => Send3D(before, "Exit", false));
            }
            contacts3D = current;
            foreach (Action e in events) e();
        }

        private static void Send3D(Contact3D c, string phase, bool withContact)
        {
            Rigidbody ra = c.a != null ? c.a.attachedRigidbody : null, rb = c.b != null ? c.b.attachedRigidbody : null;
            if (c.trigger)
            {
                string message = "OnTrigger" + phase;
                Deliver(c.a, ra, message, c.b);
                Deliver(c.b, rb, message, c.a);
                return;
            }
            string name = "OnCollision" + phase;
            Vector3 relative = (rb != null ? rb.velocity : Vector3.zero) - (ra != null ? ra.velocity : Vector3.zero);
            // Each Enter or Stay collision message carries exactly one contact point, the one
            // Geometry3D.Overlap gives, while Unity can report several points for one pair, such
            // as a box resting flat on another box.
            Deliver(c.a, ra, name, new Collision(c.b, rb, withContact ? new[] { new ContactPoint(c.point, c.normal) } : new ContactPoint[0], relative));
            Deliver(c.b, rb, name, new Collision(c.a, ra, withContact ? new[] { new ContactPoint(c.point, -c.normal) } : new ContactPoint[0], -relative));
        }
    }
}
