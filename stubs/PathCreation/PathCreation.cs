/*
 * Small working replacement for the path asset's runtime (not the asset itself), written from what
 * the game calls: a smooth curve (centripetal Catmull-Rom) through waypoints kept in the creator's
 * local space, sampled into a vertex path in world space with real lengths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathCreation
{
    public enum PathSpace { xyz }

    public enum EndOfPathInstruction { Loop, Reverse, Stop }

    [Serializable]
    public class BezierPath
    {
        internal readonly Vector3[] points;
        internal readonly bool closed;

        /// <summary>
        /// The space argument is ignored and only xyz exists here; the asset's PathSpace also
        /// offers xy and xz, which flatten the path onto a plane.
        /// </summary>
        public BezierPath(IEnumerable<Transform> transforms, bool isClosed = false, PathSpace space = PathSpace.xyz)
        {
            points = transforms.Select(t => t.position).ToArray();
            closed = isClosed;
        }
    }

    public class PathCreator : MonoBehaviour
    {
        public event Action pathUpdated;
        [SerializeField] BezierPath shape;
        VertexPath built;
        (Vector3, Quaternion, Vector3) builtAt;

        public BezierPath bezierPath
        {
            get => shape;
            set
            {
                shape = value;
                built = null;
                pathUpdated?.Invoke();
            }
        }

        /// <summary>The path in world space, built again when the shape or the creator's transform changes.</summary>
        public VertexPath path
        {
            get
            {
                var at = (transform.position, transform.rotation, transform.localScale);
                if (built == null || !at.Equals(builtAt)) (built, builtAt) = (new VertexPath(shape, transform), at);
                return built;
            }
        }
    }

    public class VertexPath
    {
        readonly List<Vector3> vertices = new List<Vector3>();
        readonly List<float> distances = new List<float>();

        internal VertexPath(BezierPath shape, Transform space)
        {
            var p = shape.points;
            int n = p.Length;
            Vector3 At(int i) => shape.closed ? p[(i % n + n) % n]
                : i < 0 ? 2 * p[0] - p[1] : i >= n ? 2 * p[n - 1] - p[n - 2] : p[i];
            for (int s = 0; s < (shape.closed ? n : n - 1); s++)
            {
                int steps = (int)MathF.Max(1, MathF.Ceiling(Vector3.Distance(At(s), At(s + 1)) * 2));
                for (int k = s == 0 ? 0 : 1; k <= steps; k++)
                    Add(space.TransformPoint(Curve(At(s - 1), At(s), At(s + 1), At(s + 2), (float)k / steps)));
            }
        }

        void Add(Vector3 v)
        {
            distances.Add(vertices.Count == 0 ? 0 : distances[^1] + Vector3.Distance(vertices[^1], v));
            vertices.Add(v);
        }

        // The point at u (0 to 1) between p1 and p2, with knots spaced by the square root of the chord.
        static Vector3 Curve(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float u)
        {
            float t0 = 0, t1 = t0 + Knot(p0, p1), t2 = t1 + Knot(p1, p2), t3 = t2 + Knot(p2, p3), t = t1 + u * (t2 - t1);
            Vector3 L(Vector3 a, Vector3 b, float ta, float tb) => (tb - t) / (tb - ta) * a + (t - ta) / (tb - ta) * b;
            Vector3 a1 = L(p0, p1, t0, t1), a2 = L(p1, p2, t1, t2), a3 = L(p2, p3, t2, t3);
            return L(L(a1, a2, t0, t2), L(a2, a3, t1, t3), t1, t2);
        }

        static float Knot(Vector3 a, Vector3 b) => MathF.Max(MathF.Sqrt(Vector3.Distance(a, b)), 1e-4f);

        public float length => distances[^1];

        float Along(float dst, EndOfPathInstruction end)
        {
            float l = length;
            if (end == EndOfPathInstruction.Stop) return Mathf.Clamp(dst, 0, l);
            if (end == EndOfPathInstruction.Loop) return (dst % l + l) % l;
            float r = (dst % (2 * l) + 2 * l) % (2 * l);
            return r > l ? 2 * l - r : r;
        }

        int Segment(float d)
        {
            int i = distances.BinarySearch(d);
            return Mathf.Clamp(i < 0 ? ~i - 1 : i, 0, vertices.Count - 2);
        }

        public Vector3 GetPointAtDistance(float dst, EndOfPathInstruction endOfPathInstruction = EndOfPathInstruction.Loop)
        {
            float d = Along(dst, endOfPathInstruction);
            int i = Segment(d);
            float span = distances[i + 1] - distances[i];
            return Vector3.Lerp(vertices[i], vertices[i + 1], span > 0 ? (d - distances[i]) / span : 0);
        }

        public Quaternion GetRotationAtDistance(float dst, EndOfPathInstruction endOfPathInstruction = EndOfPathInstruction.Loop)
        {
            int i = Segment(Along(dst, endOfPathInstruction));
            return Quaternion.LookRotation(vertices[i + 1] - vertices[i], Vector3.up);
        }

        public float GetClosestDistanceAlongPath(Vector3 worldPoint)
        {
            float best = float.MaxValue, result = 0;
            for (int i = 0; i < vertices.Count - 1; i++)
            {
                var a = vertices[i];
                var ab = vertices[i + 1] - a;
                float span = distances[i + 1] - distances[i];
                float along = span > 0 ? Mathf.Clamp(Vector3.Dot(worldPoint - a, ab) / span, 0, span) : 0;
                float gap = Vector3.Distance(worldPoint, a + ab.normalized * along);
                if (gap < best) (best, result) = (gap, distances[i] + along);
            }
            return result;
        }
    }
}
