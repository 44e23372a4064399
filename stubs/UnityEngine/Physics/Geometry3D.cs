// Stand-in helper for Unity's 3D physics (Unity engine): plain geometry of spheres and oriented boxes.
namespace UnityEngine
{
    internal static class Geometry3D
    {
        private const float Eps = 1e-5f;

        public static Vector3 Axis(Quaternion q, int i)
        {
            return q * (i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward);
        }

        public static Vector3 ClosestPoint(Shape3D s, Vector3 p)
        {
            if (!s.isBox)
            {
                Vector3 d = p - s.center;
                return d.magnitude <= s.radius ? p : s.center + d.normalized * s.radius;
            }
            Vector3 local = Quaternion.Inverse(s.rotation) * (p - s.center);
            local = new Vector3(Mathf.Clamp(local.x, -s.half.x, s.half.x), Mathf.Clamp(local.y, -s.half.y, s.half.y), Mathf.Clamp(local.z, -s.half.z, s.half.z));
            return s.center + s.rotation * local;
        }

        /// <summary>Whether the shapes meet; normal points from b to a, point is on their contact.</summary>
        public static bool Overlap(Shape3D a, Shape3D b, out Vector3 normal, out Vector3 point)
        {
            normal = Vector3.up;
            point = (a.center + b.center) * 0.5f;
            if (!a.valid || !b.valid) return false;
            if (!a.isBox && !b.isBox)
            {
                Vector3 d = a.center - b.center;
                float m = d.magnitude;
                if (m > a.radius + b.radius + Eps) return false;
                if (m > Eps) normal = d / m;
                point = b.center + normal * b.radius;
                return true;
            }
            if (!a.isBox || !b.isBox)
            {
                bool sphereIsA = !a.isBox;
                Shape3D sphere = sphereIsA ? a : b, box = sphereIsA ? b : a;
                Vector3 q = ClosestPoint(box, sphere.center);
                Vector3 d = sphere.center - q;
                float m = d.magnitude;
                if (m > sphere.radius + Eps) return false;
                Vector3 n; // from box to sphere
                if (m > Eps) n = d / m;
                else
                {
                    Vector3 local = Quaternion.Inverse(box.rotation) * (sphere.center - box.center);
                    int best = 0; float least = float.MaxValue;
                    for (int i = 0; i < 3; i++)
                    {
                        float pen = box.half[i] - Mathf.Abs(local[i]);
                        if (pen < least) { least = pen; best = i; }
                    }
                    n = Axis(box.rotation, best) * (local[best] >= 0f ? 1f : -1f);
                }
                normal = sphereIsA ? n : -n;
                point = q;
                return true;
            }
            // Two boxes: separating axis test over the 15 axes.
            Vector3 t = a.center - b.center;
            float leastOverlap = float.MaxValue;
            for (int k = 0; k < 15; k++)
            {
                Vector3 axis;
                if (k < 3) axis = Axis(a.rotation, k);
                else if (k < 6) axis = Axis(b.rotation, k - 3);
                else axis = Vector3.Cross(Axis(a.rotation, (k - 6) / 3), Axis(b.rotation, (k - 6) % 3));
                if (axis.sqrMagnitude < 1e-8f) continue;
                axis = axis.normalized;
                float ra = 0f, rb = 0f;
                for (int i = 0; i < 3; i++)
                {
                    ra += Mathf.Abs(Vector3.Dot(Axis(a.rotation, i), axis)) * a.half[i];
                    rb += Mathf.Abs(Vector3.Dot(Axis(b.rotation, i), axis)) * b.half[i];
                }
                float dist = Vector3.Dot(t, axis);
                float overlap = ra + rb - Mathf.Abs(dist);
                if (overlap < -Eps) return false;
                if (overlap < leastOverlap) { leastOverlap = overlap; normal = dist >= 0f ? axis : -axis; }
            }
            point = ClosestPoint(b, a.center);
            return true;
        }

        /// <summary>Ray (unit direction) against the shape grown by 'grow'; rays starting inside report nothing, as in Unity.</summary>
        public static bool Raycast(Shape3D s, float grow, Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = -dir;
            if (!s.valid || dir.sqrMagnitude < 1e-12f) return false;
            if (!s.isBox)
            {
                float r = s.radius + grow;
                Vector3 oc = origin - s.center;
                float c = oc.sqrMagnitude - r * r;
                if (c <= 0f) return false;
                float b = Vector3.Dot(oc, dir);
                float disc = b * b - c;
                if (disc < 0f) return false;
                float t = -b - Mathf.Sqrt(disc);
                if (t < 0f || t > maxDistance) return false;
                distance = t;
                normal = (origin + dir * t - s.center).normalized;
                return true;
            }
            Quaternion inv = Quaternion.Inverse(s.rotation);
            Vector3 o = inv * (origin - s.center);
            Vector3 d = inv * dir;
            float tEnter = float.MinValue, tExit = float.MaxValue;
            int enterAxis = 0;
            float enterSign = 1f;
            for (int i = 0; i < 3; i++)
            {
                float h = s.half[i] + grow;
                if (Mathf.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < -h || o[i] > h) return false;
                    continue;
                }
                float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
                float sign = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
                if (t1 > tEnter) { tEnter = t1; enterAxis = i; enterSign = sign; }
                if (t2 < tExit) tExit = t2;
                if (tEnter > tExit) return false;
            }
            if (tEnter < 0f || tEnter > maxDistance) return false;
            distance = tEnter;
            normal = Axis(s.rotation, enterAxis) * enterSign;
            return true;
        }
    }
}
