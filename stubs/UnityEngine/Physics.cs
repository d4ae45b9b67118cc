// Stand-in for the Unity engine (not the engine itself): plain physics. Each collider is a box
// round its transform; trigger and collision enter/stay/exit come from overlaps each fixed step;
// CharacterController.Move moves and stops on boxes; Raycast and Linecast hit boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Colliders are tested only through their axis-aligned bounds. Simulate moves non-kinematic
    /// rigidbodies and lifts them onto the solids they overlap. It then compares this step's
    /// overlapping pairs with last step's set to choose Enter, Stay or Exit.
    /// CharacterController.Move and the ray queries read the same bounds.
    /// </summary>
    public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Intersects(Bounds o)
        {
            return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
        }
        public bool Contains(Vector3 p) { return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) { return origin + direction * d; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var r = t.gameObject.rigidbody; if (r) return r; } return null; }
        }
        /// <summary>Half size in local units; a unit box unless a subclass says otherwise.</summary>
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        public Bounds bounds
        {
            get
            {
                // The box takes the scale but not the rotation, and spheres and controllers are
                // boxes too, unlike Unity, whose colliders keep their shape and turn with the
                // object.
                var s = transform.lossyScale;
                var size = Vector3.Scale(LocalSize, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Bounds(transform.TransformPoint(LocalCenter), size);
            }
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Vector3 LocalSize { get { return size; } }
        internal override Vector3 LocalCenter { get { return center; } }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center; public float radius = 0.5f;
        internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
        internal override Vector3 LocalCenter { get { return center; } }
    }

    public class CharacterController : Collider
    {
        public float height = 2, radius = 0.5f, stepOffset = 0.3f;
        public Vector3 center;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }
        internal override Vector3 LocalSize { get { return new Vector3(radius * 2, height, radius * 2); } }
        internal override Vector3 LocalCenter { get { return center; } }

        public CollisionFlags Move(Vector3 motion)
        {
            var before = transform.position;
            var flags = CollisionFlags.None;
            var hits = new List<(Collider, Vector3)>();
            for (int axis = 0; axis < 3; axis++)
            {
                float d = axis == 0 ? motion.x : axis == 1 ? motion.y : motion.z;
                if (d == 0) continue;
                var step = Vector3.zero; step[axis] = d;
                transform.position += step;
                var me = bounds;
                foreach (var other in Physics.Solids(this))
                {
                    var ob = other.bounds;
                    if (!me.Intersects(ob)) continue;
                    // Stop at the face of the box that was entered.
                    float back = d > 0 ? ob.min[axis] - me.max[axis] : ob.max[axis] - me.min[axis];
                    // Sideways moves are stopped by any box they run into, whatever its height.
                    // stepOffset only lets a downward move settle on a top that close, unlike
                    // Unity, where it lets the controller climb low steps while walking.
                    if (axis == 1 && d < 0 && ob.max.y - me.min.y <= stepOffset + 1e-3f || Mathf.Abs(back) <= Mathf.Abs(d) + 1e-3f)
                    {
                        var p = transform.position; p[axis] += back; transform.position = p;
                        me = bounds;
                        flags |= axis == 1 ? (d < 0 ? CollisionFlags.Below : CollisionFlags.Above) : CollisionFlags.Sides;
                        hits.Add((other, step.normalized));
                    }
                }
            }
            collisionFlags = flags;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            velocity = Time.deltaTime > 0 ? (transform.position - before) / Time.deltaTime : Vector3.zero;
            foreach (var (other, dir) in hits)
                Engine.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit { controller = this, collider = other, moveDirection = dir, point = other.bounds.center, normal = -dir });
            return flags;
        }
    }

    public class ControllerColliderHit
    {
        public CharacterController controller;
        public Collider collider;
        public Vector3 point, normal, moveDirection;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct ContactPoint { public Vector3 point, normal; public Collider thisCollider, otherCollider; }
    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts = new ContactPoint[0];
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1, drag;
        public bool isKinematic, useGravity = true, freezeRotation;
        public bool sleeping;
        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += f / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += f * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                default: velocity += f; break;
            }
        }
        public void WakeUp() { sleeping = false; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int a, int b, bool ignore)
        {
            if (ignore) { ignoredLayers.Add((a, b)); ignoredLayers.Add((b, a)); } else { ignoredLayers.Remove((a, b)); ignoredLayers.Remove((b, a)); }
        }

        internal static IEnumerable<Collider> Live()
        {
            return Engine.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed);
        }
        internal static IEnumerable<Collider> Solids(Collider self)
        {
            return Live().Where(c => c != self && !c.isTrigger && !c.transform.IsChildOf(self.transform) && !self.transform.IsChildOf(c.transform) && !ignoredLayers.Contains((c.gameObject.layer, self.gameObject.layer)));
        }
        static bool Moves(Collider c) { return c is CharacterController || c.attachedRigidbody; }

        /// <summary>Moves rigidbodies and sends trigger and collision messages from this step's overlaps.</summary>
        internal static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var rb in Engine.All.Where(g => g.activeInHierarchy).Select(g => g.rigidbody).Where(r => r && !r.isKinematic).ToList())
            {
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.velocity *= Mathf.Clamp01(1 - rb.drag * dt);
                rb.transform.position += rb.velocity * dt;
                if (!rb.freezeRotation && rb.angularVelocity.sqrMagnitude > 0) rb.transform.Rotate(rb.angularVelocity * Mathf.Rad2Deg * dt, Space.World);
                var own = rb.GetComponent(typeof(Collider)) as Collider;
                if (own == null || own.isTrigger || !own.enabled) continue;
                foreach (var other in Solids(own))
                {
                    var me = own.bounds; var ob = other.bounds;
                    if (!me.Intersects(ob) || rb.velocity.y > 0) continue;
                    // Rigidbodies are only lifted onto the top of what they overlap and lose half
                    // their horizontal speed, while Unity resolves contacts in every direction
                    // with mass, friction and bounce.
                    var p = rb.transform.position; p.y += ob.max.y - me.min.y; rb.transform.position = p;
                    rb.velocity = new Vector3(rb.velocity.x * 0.5f, 0, rb.velocity.z * 0.5f);
                }
            }
            var cols = Live().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (!Moves(a) && !Moves(b)) continue;
                    if (a.transform.root == b.transform.root) continue;
                    if (ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    var ab = a.bounds; var bb = b.bounds;
                    var grown = new Bounds(ab.center, ab.size + Vector3.one * 0.02f);
                    if (grown.Intersects(bb)) now.Add((a, b));
                }
            foreach (var pair in now.Union(touching).ToList())
            {
                bool was = touching.Contains(pair), isNow = now.Contains(pair);
                var (a, b) = pair;
                bool trigger = a.isTrigger || b.isTrigger;
                string phase = !was ? "Enter" : isNow ? "Stay" : "Exit";
                if (trigger) { Notify(a, b, "OnTrigger" + phase, b); Notify(b, a, "OnTrigger" + phase, a); }
                else if (a.attachedRigidbody && !a.attachedRigidbody.isKinematic || b.attachedRigidbody && !b.attachedRigidbody.isKinematic)
                {
                    Notify(a, b, "OnCollision" + phase, new Collision { collider = b, relativeVelocity = Vel(a) - Vel(b), contacts = Contact(a, b) });
                    Notify(b, a, "OnCollision" + phase, new Collision { collider = a, relativeVelocity = Vel(b) - Vel(a), contacts = Contact(b, a) });
                }
            }
            touching = now;
        }
        /// <summary>One contact: the point of other's box nearest self's centre, the normal pointing back at self.</summary>
        static ContactPoint[] Contact(Collider self, Collider other)
        {
            Bounds o = other.bounds; Vector3 c = self.bounds.center;
            var p = new Vector3(Mathf.Clamp(c.x, o.min.x, o.max.x), Mathf.Clamp(c.y, o.min.y, o.max.y), Mathf.Clamp(c.z, o.min.z, o.max.z));
            return new[] { new ContactPoint { point = p, normal = (c - p).sqrMagnitude > 0 ? (c - p).normalized : Vector3.up, thisCollider = self, otherCollider = other } };
        }
        static Vector3 Vel(Collider c) { var r = c.attachedRigidbody; return r ? r.velocity : Vector3.zero; }
        static void Notify(Collider self, Collider other, string message, object arg)
        {
            if (self.destroyed || other.destroyed) return;
            Engine.Send(self.gameObject, message, arg);
            var rb = self.attachedRigidbody;
            if (rb && rb.gameObject != self.gameObject) Engine.Send(rb.gameObject, message, arg);
        }
        internal static void Reset() { touching.Clear(); }

        internal static bool RayBox(Collider c, Ray ray, float distance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            var b = c.bounds;
            float tmin = 0, tmax = distance; int hitAxis = -1;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (Mathf.Abs(d) < 1e-8f) { if (o < b.min[i] || o > b.max[i]) return false; continue; }
                float t1 = (b.min[i] - o) / d, t2 = (b.max[i] - o) / d;
                if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
                if (t1 > tmin) { tmin = t1; hitAxis = i; }
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            var n = Vector3.zero;
            if (hitAxis >= 0) n[hitAxis] = -Mathf.Sign(ray.direction[hitAxis]);
            hit = new RaycastHit { collider = c, distance = tmin, point = ray.GetPoint(tmin), normal = n };
            return true;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hit = new RaycastHit();
            var ray = new Ray(origin, direction);
            bool any = false;
            foreach (var c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.bounds.Contains(origin)) continue;
                RaycastHit h;
                if (RayBox(c, ray, distance, out h) && (!any || h.distance < hit.distance)) { hit = h; any = true; }
            }
            return any;
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(start, end - start, out hit, (end - start).magnitude, layerMask);
        }
    }
}
