/*
 * Stand-in for the Unity engine (not Unity itself): physics as axis-aligned boxes. Colliders block
 * CharacterController moves and falling Rigidbodies, rays hit the nearest box that they do not
 * start in, and overlapping or touching boxes send trigger and collision messages.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;

        internal virtual (Vector3 min, Vector3 max) Box() => (transform.position, transform.position);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        // The world box around the turned and scaled box.
        internal override (Vector3 min, Vector3 max) Box()
        {
            var t = transform;
            var rotation = t.rotation;
            var half = Vector3.Scale(size / 2, t.localScale);
            Vector3 extent = default;
            for (int j = 0; j < 3; j++)
            {
                var axis = Vector3.zero;
                axis[j] = half[j];
                axis = rotation * axis;
                extent += new Vector3(Mathf.Abs(axis.x), Mathf.Abs(axis.y), Mathf.Abs(axis.z));
            }
            var middle = t.TransformPoint(center);
            return (middle - extent, middle + extent);
        }
    }

    public class CharacterController : Collider
    {
        public float height = 2, radius = 0.5f;
        public bool isGrounded { get; private set; }

        /// <summary>
        /// The controller is an axis-aligned box here rather than the capsule Unity uses, so it
        /// does not slide round corners or climb steps.
        /// </summary>
        internal override (Vector3 min, Vector3 max) Box()
        {
            var extent = new Vector3(radius, height / 2, radius);
            return (transform.position + center - extent, transform.position + center + extent);
        }

        /// <summary>
        /// Returns nothing, unlike Unity, whose Move returns CollisionFlags, and it has no skin
        /// width, slope limit or step offset.
        /// </summary>
        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            var moved = Physics.Sweep(this, motion);
            isGrounded = motion.y < 0 && moved.y > motion.y;
            transform.position += moved;
        }
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true, freezeRotation;
        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass;
    }

    public class Collision
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.GetComponent<Rigidbody>();
    }

    public static class Physics
    {
        const float Gravity = 9.81f, Touch = 0.01f;
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<(Collider c, (Vector3 min, Vector3 max) box)> Boxes() =>
            Engine.components.OfType<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy).Select(c => (c, c.Box())).ToList();

        // How far a box can go along a motion, axis by axis (y first), before a solid box stops it. A box
        // stops it only on the side that the motion heads to, judged by the centres, so a floor that it
        // sank into pushes it back up.
        internal static Vector3 Sweep(Collider self, Vector3 motion, List<(Collider c, (Vector3, Vector3) box)> boxes = null)
        {
            var (min, max) = self.Box();
            var solid = (boxes ?? Boxes()).Where(b => !b.c.isTrigger && b.c.gameObject != self.gameObject).Select(b => b.box).ToList();
            foreach (int k in new[] { 1, 0, 2 })
            {
                int i = (k + 1) % 3, j = (k + 2) % 3;
                float m = motion[k], mid = (min[k] + max[k]) / 2;
                foreach (var (a, b) in solid)
                {
                    if (min[i] >= b[i] - Touch || max[i] <= a[i] + Touch || min[j] >= b[j] - Touch || max[j] <= a[j] + Touch) continue;
                    if (m > 0 && (a[k] + b[k]) / 2 > mid && a[k] - max[k] > -Touch) m = Mathf.Min(m, a[k] - max[k]);
                    if (m < 0 && (a[k] + b[k]) / 2 < mid) m = Mathf.Max(m, b[k] - min[k]);
                }
                motion[k] = m;
                min[k] += m;
                max[k] += m;
            }
            return motion;
        }

        internal static void Step()
        {
            var boxes = Boxes();
            foreach (var body in Engine.components.OfType<Rigidbody>().Where(b => b.gameObject.activeInHierarchy).ToList())
            {
                // Gravity is fixed along minus y at 9.81 here; Unity takes it from
                // Physics.gravity, which can be changed.
                if (body.useGravity) body.velocity.y -= Gravity * Time.deltaTime;
                var want = body.velocity * Time.deltaTime;
                var moved = body.GetComponent<Collider>() is Collider c ? Sweep(c, want, boxes) : want;
                for (int k = 0; k < 3; k++)
                    if (moved[k] != want[k]) body.velocity[k] = 0;
                body.position += moved;
            }

            boxes = Boxes();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if (boxes[i].c.gameObject != boxes[j].c.gameObject && Overlap(boxes[i].box, boxes[j].box)) now.Add((boxes[i].c, boxes[j].c));
            foreach (var pair in now) Send(pair, touching.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in touching.Where(p => !now.Contains(p) && boxes.Any(b => b.c == p.Item1) && boxes.Any(b => b.c == p.Item2))) Send(pair, "Exit");
            touching = now;
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b)
        {
            for (int k = 0; k < 3; k++)
                if (a.min[k] > b.max[k] + Touch || b.min[k] > a.max[k] + Touch) return false;
            return true;
        }

        static void Send((Collider a, Collider b) pair, string phase)
        {
            // Trigger messages go out here even when neither object has a Rigidbody, unlike Unity,
            // which needs a Rigidbody or CharacterController on at least one of the two.
            if (pair.a.isTrigger || pair.b.isTrigger)
            {
                Engine.Message(pair.a, "OnTrigger" + phase, pair.b);
                Engine.Message(pair.b, "OnTrigger" + phase, pair.a);
            }
            else if (pair.a.GetComponent<Rigidbody>() != null || pair.b.GetComponent<Rigidbody>() != null)
            {
                Engine.Message(pair.a, "OnCollision" + phase, new Collision { collider = pair.b });
                Engine.Message(pair.b, "OnCollision" + phase, new Collision { collider = pair.a });
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);

        // A ray that starts inside a box does not hit it; triggers are not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var d = direction.normalized;
            foreach (var (c, (a, b)) in Boxes().Where(b => !b.c.isTrigger))
            {
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int k = 0; k < 3; k++)
                {
                    if (Mathf.Abs(d[k]) < 1e-6f)
                    {
                        if (origin[k] < a[k] || origin[k] > b[k]) exit = -1;
                        continue;
                    }
                    float u = (a[k] - origin[k]) / d[k], v = (b[k] - origin[k]) / d[k];
                    enter = Mathf.Max(enter, Mathf.Min(u, v));
                    exit = Mathf.Min(exit, Mathf.Max(u, v));
                }
                if (enter > 0 && enter <= exit && enter <= maxDistance && (hitInfo.collider == null || enter < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = c, distance = enter };
            }
            return hitInfo.collider != null;
        }
    }
}
