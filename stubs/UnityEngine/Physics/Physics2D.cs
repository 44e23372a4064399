// Stand-in for Unity's UnityEngine.Physics2D (Unity engine): settings and queries answered from the plain collider shapes.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        static Physics2D()
        {
            PhysicsWorld.Hook();
        }

        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        /// <summary>
        /// Unity's queriesStartInColliders has no counterpart here, so a cast that starts inside a
        /// collider always reports it at distance 0.
        /// </summary>
        public static bool queriesHitTriggers { get; set; } = true;

        internal static readonly HashSet<PhysicsWorld.Pair> ignoredPairs = new HashSet<PhysicsWorld.Pair>();
        internal static readonly int[] layerCollisionMasks = NewLayerMasks();

        private static int[] NewLayerMasks()
        {
            int[] masks = new int[32];
            for (int i = 0; i < 32; i++) masks[i] = -1;
            return masks;
        }

        internal static void ResetSettings()
        {
            gravity = new Vector2(0f, -9.81f);
            queriesHitTriggers = true;
            ignoredPairs.Clear();
            for (int i = 0; i < 32; i++) layerCollisionMasks[i] = -1;
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            PhysicsWorld.Pair pair = new PhysicsWorld.Pair(collider1, collider2);
            if (ignore) ignoredPairs.Add(pair);
            else ignoredPairs.Remove(pair);
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                layerCollisionMasks[layer1] &= ~(1 << layer2);
                layerCollisionMasks[layer2] &= ~(1 << layer1);
            }
            else
            {
                layerCollisionMasks[layer1] |= 1 << layer2;
                layerCollisionMasks[layer2] |= 1 << layer1;
            }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return (layerCollisionMasks[layer1] & (1 << layer2)) == 0;
        }

        /// <summary>The colliders a query may report, with their shapes.</summary>
        private static List<KeyValuePair<Collider2D, Shape2D>> Candidates(int layerMask, float minDepth, float maxDepth)
        {
            List<KeyValuePair<Collider2D, Shape2D>> list = new List<KeyValuePair<Collider2D, Shape2D>>();
            foreach (Collider2D c in PhysicsWorld.LiveColliders2D())
            {
                if (((layerMask >> c.gameObject.layer) & 1) == 0) continue;
                if (c.isTrigger && !queriesHitTriggers) continue;
                float z = c.transform.position.z;
                if (z < minDepth || z > maxDepth) continue;
                Shape2D s = c.GetShape();
                if (s.IsValid) list.Add(new KeyValuePair<Collider2D, Shape2D>(c, s));
            }
            return list;
        }

        private static RaycastHit2D First(RaycastHit2D[] hits)
        {
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        private static RaycastHit2D[] Sorted(List<RaycastHit2D> hits)
        {
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return First(RaycastAll(origin, direction, distance, layerMask, minDepth, maxDepth));
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            Vector2 dir = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (KeyValuePair<Collider2D, Shape2D> c in Candidates(layerMask, minDepth, maxDepth))
                if (Geometry2D.Raycast(c.Value, origin, dir, distance, out float t, out Vector2 n))
                    hits.Add(new RaycastHit2D(c.Key, origin + dir * t, n, t));
            return Sorted(hits);
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            Vector2 dir = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (KeyValuePair<Collider2D, Shape2D> c in Candidates(layerMask, minDepth, maxDepth))
            {
                Shape2D grown = new Shape2D { core = c.Value.core, radius = c.Value.radius + radius };
                if (Geometry2D.Raycast(grown, origin, dir, distance, out float t, out Vector2 n))
                    hits.Add(new RaycastHit2D(c.Key, Geometry2D.ClosestPoint(c.Value, origin + dir * t), n, t));
            }
            return Sorted(hits);
        }

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            Vector2 dir = direction.normalized;
            Vector2 h = size * 0.5f;
            Quaternion rot = Quaternion.Euler(0f, 0f, angle);
            Vector2[] corners =
            {
                rot * new Vector3(-h.x, -h.y, 0f), rot * new Vector3(h.x, -h.y, 0f),
                rot * new Vector3(h.x, h.y, 0f), rot * new Vector3(-h.x, h.y, 0f)
            };
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (KeyValuePair<Collider2D, Shape2D> c in Candidates(layerMask, minDepth, maxDepth))
            {
                Shape2D grown = Geometry2D.Minkowski(c.Value, corners);
                if (Geometry2D.Raycast(grown, origin, dir, distance, out float t, out Vector2 n))
                    hits.Add(new RaycastHit2D(c.Key, Geometry2D.ClosestPoint(c.Value, origin + dir * t), n, t));
            }
            return First(Sorted(hits));
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers,
            float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            Collider2D[] all = OverlapCircleAll(point, radius, layerMask, minDepth, maxDepth);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers,
            float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            Shape2D circle = new Shape2D { core = new[] { point }, radius = radius };
            List<Collider2D> found = new List<Collider2D>();
            foreach (KeyValuePair<Collider2D, Shape2D> c in Candidates(layerMask, minDepth, maxDepth))
                if (Geometry2D.Overlaps(circle, c.Value)) found.Add(c.Key);
            return found.ToArray();
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers,
            float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (KeyValuePair<Collider2D, Shape2D> c in Candidates(layerMask, minDepth, maxDepth))
                if (Geometry2D.PointInside(c.Value, point)) found.Add(c.Key);
            return found.ToArray();
        }

        /// <summary>The 2D colliders that a 3D ray meets where it crosses each collider's Z plane, nearest first.</summary>
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector3 dir = ray.direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            if (Mathf.Abs(dir.z) < 1e-9f) return hits.ToArray();
            foreach (KeyValuePair<Collider2D, Shape2D> c in Candidates(layerMask, float.NegativeInfinity, float.PositiveInfinity))
            {
                float t = (c.Key.transform.position.z - ray.origin.z) / dir.z;
                if (t < 0f || t > distance) continue;
                Vector3 p = ray.origin + dir * t;
                if (Geometry2D.PointInside(c.Value, p))
                    hits.Add(new RaycastHit2D(c.Key, p, -(Vector2)dir, t));
            }
            return Sorted(hits);
        }
    }
}
