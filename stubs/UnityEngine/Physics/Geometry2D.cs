// Stand-in helper for Unity's 2D physics (Unity engine): plain geometry of convex shapes grown by a radius (circle, box, capsule).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Geometry2D
    {
        private const float Eps = 1e-5f;

        private static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

        /// <summary>Convex hull, counter-clockwise; 1 or 2 points for degenerate input.</summary>
        public static Vector2[] ConvexHull(IList<Vector2> input)
        {
            List<Vector2> pts = new List<Vector2>(input);
            pts.Sort((a, b) => a.x != b.x ? a.x.CompareTo(b.x) : a.y.CompareTo(b.y));
            List<Vector2> unique = new List<Vector2>();
            foreach (Vector2 p in pts)
                if (unique.Count == 0 || (unique[unique.Count - 1] - p).sqrMagnitude > 1e-12f) unique.Add(p);
            if (unique.Count <= 2) return unique.ToArray();
            Vector2[] hull = new Vector2[unique.Count * 2];
            int k = 0;
            for (int i = 0; i < unique.Count; i++)
            {
                while (k >= 2 && Cross(hull[k - 1] - hull[k - 2], unique[i] - hull[k - 2]) <= 0f) k--;
                hull[k++] = unique[i];
            }
            for (int i = unique.Count - 2, lower = k + 1; i >= 0; i--)
            {
                while (k >= lower && Cross(hull[k - 1] - hull[k - 2], unique[i] - hull[k - 2]) <= 0f) k--;
                hull[k++] = unique[i];
            }
            Vector2[] result = new Vector2[Math.Max(1, k - 1)];
            Array.Copy(hull, result, result.Length);
            return result;
        }

        /// <summary>The shape grown by the corners of another shape centred on the origin (for box casts).</summary>
        public static Shape2D Minkowski(Shape2D s, Vector2[] corners)
        {
            List<Vector2> sums = new List<Vector2>();
            foreach (Vector2 a in s.core)
                foreach (Vector2 b in corners) sums.Add(a + b);
            return new Shape2D { core = ConvexHull(sums), radius = s.radius };
        }

        public static Vector2 Centroid(Vector2[] core)
        {
            Vector2 c = Vector2.zero;
            foreach (Vector2 p in core) c += p;
            return c / core.Length;
        }

        public static Vector2 ClosestOnSegment(Vector2 a, Vector2 b, Vector2 p)
        {
            Vector2 e = b - a;
            float l2 = e.sqrMagnitude;
            if (l2 <= 1e-12f) return a;
            float t = Mathf.Clamp01(Vector2.Dot(p - a, e) / l2);
            return a + e * t;
        }

        private static bool InPolygon(Vector2[] poly, Vector2 p)
        {
            if (poly.Length < 3) return false;
            for (int i = 0; i < poly.Length; i++)
            {
                Vector2 a = poly[i], b = poly[(i + 1) % poly.Length];
                if (Cross(b - a, p - a) < -Eps) return false;
            }
            return true;
        }

        private static int EdgeCount(Vector2[] core) { return core.Length < 3 ? 1 : core.Length; }

        private static void Edge(Vector2[] core, int i, out Vector2 a, out Vector2 b)
        {
            a = core[i];
            b = core.Length == 1 ? core[0] : core[(i + 1) % core.Length];
        }

        /// <summary>Closest point of the core (the filled hull) to p.</summary>
        public static Vector2 ClosestOnCore(Vector2[] core, Vector2 p)
        {
            if (InPolygon(core, p)) return p;
            Vector2 best = core[0];
            float bestD = float.MaxValue;
            for (int i = 0; i < EdgeCount(core); i++)
            {
                Edge(core, i, out Vector2 a, out Vector2 b);
                Vector2 q = ClosestOnSegment(a, b, p);
                float d = (q - p).sqrMagnitude;
                if (d < bestD) { bestD = d; best = q; }
            }
            return best;
        }

        public static bool PointInside(Shape2D s, Vector2 p)
        {
            return (ClosestOnCore(s.core, p) - p).magnitude <= s.radius + Eps;
        }

        /// <summary>Closest point of the filled shape to p (p itself when inside).</summary>
        public static Vector2 ClosestPoint(Shape2D s, Vector2 p)
        {
            Vector2 c = ClosestOnCore(s.core, p);
            Vector2 d = p - c;
            float m = d.magnitude;
            if (m <= s.radius) return p;
            return c + d / m * s.radius;
        }

        private static bool SegmentsIntersect(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 point)
        {
            point = a;
            Vector2 r = b - a, s = d - c;
            float den = Cross(r, s);
            if (Mathf.Abs(den) < 1e-12f) return false;
            float t = Cross(c - a, s) / den, u = Cross(c - a, r) / den;
            if (t < 0f || t > 1f || u < 0f || u > 1f) return false;
            point = a + r * t;
            return true;
        }

        /// <summary>Distance between two filled cores, with the closest points (0 when they meet).</summary>
        private static float CoreDistance(Vector2[] a, Vector2[] b, out Vector2 ca, out Vector2 cb)
        {
            if (InPolygon(a, b[0])) { ca = cb = b[0]; return 0f; }
            if (InPolygon(b, a[0])) { ca = cb = a[0]; return 0f; }
            float best = float.MaxValue;
            ca = a[0]; cb = b[0];
            for (int i = 0; i < EdgeCount(a); i++)
            {
                Edge(a, i, out Vector2 a0, out Vector2 a1);
                for (int j = 0; j < EdgeCount(b); j++)
                {
                    Edge(b, j, out Vector2 b0, out Vector2 b1);
                    if (SegmentsIntersect(a0, a1, b0, b1, out Vector2 x)) { ca = cb = x; return 0f; }
                    Consider(a0, ClosestOnSegment(b0, b1, a0), ref best, ref ca, ref cb);
                    Consider(a1, ClosestOnSegment(b0, b1, a1), ref best, ref ca, ref cb);
                    Consider(ClosestOnSegment(a0, a1, b0), b0, ref best, ref ca, ref cb);
                    Consider(ClosestOnSegment(a0, a1, b1), b1, ref best, ref ca, ref cb);
                }
            }
            return Mathf.Sqrt(best);
        }

        private static void Consider(Vector2 pa, Vector2 pb, ref float best, ref Vector2 ca, ref Vector2 cb)
        {
            float d = (pa - pb).sqrMagnitude;
            if (d < best) { best = d; ca = pa; cb = pb; }
        }

        private static void Project(Shape2D s, Vector2 axis, out float min, out float max)
        {
            min = float.MaxValue; max = float.MinValue;
            foreach (Vector2 p in s.core)
            {
                float d = Vector2.Dot(p, axis);
                min = Mathf.Min(min, d); max = Mathf.Max(max, d);
            }
            min -= s.radius; max += s.radius;
        }

        private static void AddAxes(Vector2[] core, List<Vector2> axes)
        {
            if (core.Length < 2) return;
            for (int i = 0; i < EdgeCount(core); i++)
            {
                Edge(core, i, out Vector2 a, out Vector2 b);
                Vector2 e = b - a;
                if (e.sqrMagnitude < 1e-12f) continue;
                axes.Add(new Vector2(e.y, -e.x).normalized);
                if (core.Length == 2) axes.Add(e.normalized);
            }
        }

        /// <summary>
        /// Signed distance between the shapes (negative when they overlap), the normal pointing from b to a,
        /// and the surface points of a and b facing each other.
        /// </summary>
        public static void Separation(Shape2D a, Shape2D b, out float distance, out Vector2 normal, out Vector2 pointA, out Vector2 pointB)
        {
            float d = CoreDistance(a.core, b.core, out Vector2 ca, out Vector2 cb);
            if (d > Eps)
            {
                normal = (ca - cb) / d;
                distance = d - a.radius - b.radius;
                pointA = ca - normal * a.radius;
                pointB = cb + normal * b.radius;
                return;
            }
            // The cores meet: the axis of least overlap gives the normal.
            Vector2 centre = Centroid(a.core) - Centroid(b.core);
            List<Vector2> axes = new List<Vector2>();
            AddAxes(a.core, axes);
            AddAxes(b.core, axes);
            if (centre.sqrMagnitude > 1e-12f) axes.Add(centre.normalized);
            normal = new Vector2(0f, 1f);
            float least = float.MaxValue;
            foreach (Vector2 axis0 in axes)
            {
                Project(a, axis0, out float minA, out float maxA);
                Project(b, axis0, out float minB, out float maxB);
                float overlapPos = maxB - minA; // a pushed along +axis
                float overlapNeg = maxA - minB; // a pushed along -axis
                if (overlapPos < least) { least = overlapPos; normal = axis0; }
                if (overlapNeg < least) { least = overlapNeg; normal = -axis0; }
            }
            if (least == float.MaxValue) least = a.radius + b.radius;
            distance = -least;
            pointA = Support(a, -normal);
            pointB = Support(b, normal);
        }

        private static Vector2 Support(Shape2D s, Vector2 dir)
        {
            Vector2 best = s.core[0];
            float bestD = float.MinValue;
            foreach (Vector2 p in s.core)
            {
                float d = Vector2.Dot(p, dir);
                if (d > bestD) { bestD = d; best = p; }
            }
            return best + dir * s.radius;
        }

        public static bool Overlaps(Shape2D a, Shape2D b)
        {
            if (!a.IsValid || !b.IsValid) return false;
            float d = CoreDistance(a.core, b.core, out _, out _);
            return d <= a.radius + b.radius + Eps;
        }

        /// <summary>Ray (unit direction) against the filled shape; a ray starting inside hits at 0 with the normal against the ray.</summary>
        public static bool Raycast(Shape2D s, Vector2 origin, Vector2 dir, float maxDistance, out float distance, out Vector2 normal)
        {
            distance = 0f;
            normal = -dir;
            if (!s.IsValid) return false;
            if (PointInside(s, origin)) return true;
            if (dir.sqrMagnitude < 1e-12f) return false;
            float best = float.MaxValue;
            float r = s.radius;
            if (r > 0f)
            {
                foreach (Vector2 v in s.core)
                {
                    Vector2 oc = origin - v;
                    float b = Vector2.Dot(oc, dir);
                    float c = oc.sqrMagnitude - r * r;
                    float disc = b * b - c;
                    if (disc < 0f) continue;
                    float t = -b - Mathf.Sqrt(disc);
                    if (t >= 0f && t < best) { best = t; normal = (origin + dir * t - v) / r; }
                }
            }
            if (s.core.Length >= 2)
            {
                for (int i = 0; i < EdgeCount(s.core); i++)
                {
                    Edge(s.core, i, out Vector2 a0, out Vector2 a1);
                    Vector2 e = a1 - a0;
                    if (e.sqrMagnitude < 1e-12f) continue;
                    Vector2 n = new Vector2(e.y, -e.x).normalized;
                    EdgeHit(a0 + n * r, e, n, origin, dir, ref best, ref normal);
                    if (s.core.Length == 2) EdgeHit(a0 - n * r, e, -n, origin, dir, ref best, ref normal);
                }
            }
            if (best == float.MaxValue || best > maxDistance) return false;
            distance = best;
            return true;
        }

        private static void EdgeHit(Vector2 a, Vector2 e, Vector2 n, Vector2 origin, Vector2 dir, ref float best, ref Vector2 normal)
        {
            float den = Vector2.Dot(dir, n);
            if (den >= 0f) return;
            float t = Vector2.Dot(a - origin, n) / den;
            if (t < 0f || t >= best) return;
            float u = Vector2.Dot(origin + dir * t - a, e) / e.sqrMagnitude;
            if (u < -Eps || u > 1f + Eps) return;
            best = t;
            normal = n;
        }
    }
}
