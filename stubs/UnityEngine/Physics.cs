// Stand-in for the Unity engine: colliders as boxes, bodies moved by their velocity (no gravity, no
// collisions), trigger messages, overlap and ray queries, wheel colliders and the navigation agent.
// Plain replacement, not a physics engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }
        public Vector3 size { get { return extents * 2; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Intersects(Bounds b)
        {
            return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        }
        public bool Contains(Vector3 p) { return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z; }
        public float SqrDistance(Vector3 p)
        {
            float dx = Math.Max(0, Math.Max(min.x - p.x, p.x - max.x)), dy = Math.Max(0, Math.Max(min.y - p.y, p.y - max.y)), dz = Math.Max(0, Math.Max(min.z - p.z, p.z - max.z));
            return dx * dx + dy * dy + dz * dz;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) { return origin + direction * d; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public enum ForceMode { Force, Acceleration }
    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112, FreezePosition = 14, FreezeAll = 126 }

    /// <summary>A box (center, size in local space) turned with its transform; the subclasses differ only in name.</summary>
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public Bounds bounds
        {
            get
            {
                Quaternion r = transform.rotation;
                Vector3 e = Vector3.Scale(transform.lossyScale, size) / 2, ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
                Vector3 ext = new Vector3(Math.Abs(ax.x * e.x) + Math.Abs(ay.x * e.y) + Math.Abs(az.x * e.z),
                    Math.Abs(ax.y * e.x) + Math.Abs(ay.y * e.y) + Math.Abs(az.y * e.z), Math.Abs(ax.z * e.x) + Math.Abs(ay.z * e.y) + Math.Abs(az.z * e.z));
                return new Bounds(transform.TransformPoint(center), ext * 2);
            }
        }
        internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
    }
    public class BoxCollider : Collider { }
    public class MeshCollider : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag, angularDrag = 0.05f, mass = 1;
        public RigidbodyConstraints constraints;
        Vector3 force;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) { force += mode == ForceMode.Force ? f / mass : f; }
        /// <summary>
        /// The position is ignored here, so this adds no torque, unlike Unity, which also turns the
        /// body when the force acts off its centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 f, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(f, mode); }

        internal override void Step(float dt)
        {
            velocity = (velocity + force * dt) * Mathf.Clamp01(1 - drag * dt);
            force = Vector3.zero;
            Vector3 move = velocity * dt;
            // Only the position bits are read, and this stub never turns a body, so the rotation
            // freeze bits change nothing; Unity applies both.
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) move.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) move.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) move.z = 0;
            transform.position += move;
        }
    }

    public struct WheelHit { public Vector3 point; public Collider collider; }

    /// <summary>A wheel on flat ground at groundHeight: it touches when the ground lies within radius plus suspension below it.</summary>
    public class WheelCollider : Collider
    {
        /// <summary>
        /// motorTorque and brakeTorque are never read in this stub, so they neither drive nor stop
        /// the wheel as they do in Unity.
        /// </summary>
        public float motorTorque, brakeTorque, steerAngle, radius = 0.5f, suspensionDistance = 0.3f, groundHeight;
        public bool isGrounded { get { return transform.position.y - groundHeight <= radius + suspensionDistance; } }
        /// <summary>
        /// An empty body in this stub; Unity uses these settings to choose how many substeps the
        /// vehicle physics takes.
        /// </summary>
        public void ConfigureVehicleSubsteps(float speedThreshold, int stepsBelowThreshold, int stepsAboveThreshold) { }
        public bool GetGroundHit(out WheelHit hit)
        {
            // The hit names the wheel itself as its collider, whereas Unity gives the ground
            // collider the wheel is touching.
            hit = new WheelHit { point = new Vector3(transform.position.x, groundHeight, transform.position.z), collider = this };
            return isGrounded;
        }
        /// <summary>The wheel centre pressed down by the suspension to the ground, turned by its steer angle.</summary>
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            float drop = Mathf.Clamp(transform.position.y - groundHeight - radius, 0, suspensionDistance);
            pos = transform.position - transform.up * drop;
            quat = transform.rotation * Quaternion.Euler(0, steerAngle, 0);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = -5;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Live(int mask)
        {
            return Host.AllObjects().Where(g => g.activeInHierarchy && (mask & (1 << g.layer)) != 0).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            return Live(layerMask).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
        }
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) { return OverlapBox(center, halfExtents, Quaternion.identity, -1); }
        /// <summary>
        /// The orientation is ignored, so the query box stays aligned with the world axes, unlike
        /// Unity, which turns it by this rotation.
        /// </summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = -1)
        {
            Bounds box = new Bounds(center, halfExtents * 2);
            return Live(layerMask).Where(c => c.bounds.Intersects(box)).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider c in Live(layerMask))
            {
                Bounds b = c.bounds;
                if (b.Contains(ray.origin)) continue;
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z, d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
                    float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z, hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
                    if (Math.Abs(d) < 1e-8) { if (o < lo || o > hi) near = far + 1; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < hitInfo.distance) hitInfo = new RaycastHit { distance = near, point = ray.GetPoint(near), collider = c };
            }
            return hitInfo.collider != null;
        }

        /// <summary>OnTriggerEnter/Stay/Exit for overlapping pairs where one is a trigger and one has a body, to scripts on each collider's object and its body's object.</summary>
        internal static void Triggers()
        {
            // Each collider's body and box once a frame, not once a pair.
            var all = Live(-1).Select(c => (c, body: c.attachedRigidbody, box: c.bounds)).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    var a = all[i];
                    var b = all[j];
                    if (!(a.c.isTrigger || b.c.isTrigger) || a.body == null && b.body == null) continue;
                    if (a.body != null && a.body == b.body) continue;
                    if (a.box.Intersects(b.box)) now.Add((a.c, b.c));
                }
            foreach (var p in now)
            {
                if (!touching.Contains(p)) Message(p, "OnTriggerEnter");
                if (p.Item1.Live && p.Item2.Live) Message(p, "OnTriggerStay");
            }
            foreach (var p in touching.Where(p => !now.Contains(p) && p.Item1.Live && p.Item2.Live)) Message(p, "OnTriggerExit");
            touching = now;
        }
        static void Message((Collider a, Collider b) p, string message)
        {
            Deliver(p.a, p.b, message);
            Deliver(p.b, p.a, message);
        }
        static void Deliver(Collider self, Collider other, string message)
        {
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject g in targets)
                foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>()) if (m.isActiveAndEnabled && other.Live) Host.Send(m, message, other);
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static int NameToLayer(string name) { return Array.IndexOf(Host.layerNames, name); }
        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (string n in names) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit { public Vector3 position; public bool hit; }

    /// <summary>Flat ground at height 0 everywhere.</summary>
    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            bool ok = Math.Abs(sourcePosition.y) <= maxDistance;
            hit = new NavMeshHit { position = ok ? new Vector3(sourcePosition.x, 0, sourcePosition.z) : Vector3.zero, hit = ok };
            return ok;
        }
    }

    /// <summary>Walks straight toward its destination at its speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        public Vector3 velocity { get; private set; }
        bool hasPath;
        /// <summary>
        /// Always returns true and sets a path, even where Unity would return false for a target
        /// off the navigation mesh.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }
        internal override void Step(float dt)
        {
            if (!enabled || !hasPath) { velocity = Vector3.zero; return; }
            Vector3 to = destination - transform.position;
            to.y = 0;
            if (to.magnitude <= 1e-3f) { velocity = Vector3.zero; hasPath = false; return; }
            velocity = to.normalized * speed;
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(destination.x, transform.position.y, destination.z), speed * dt);
            transform.rotation = Quaternion.LookRotation(to);
        }
    }
}
