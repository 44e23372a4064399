// Stand-in for Unity's UnityEngine.Physics (Unity engine): settings and queries answered from the plain 3D collider shapes.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        static Physics()
        {
            PhysicsWorld.Hook();
        }

        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        internal static void ResetSettings()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            queriesHitTriggers = true;
        }

        private static RaycastHit[] Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            bool hitTriggers = queryTriggerInteraction == QueryTriggerInteraction.Collide
                || (queryTriggerInteraction == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            Vector3 dir = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in PhysicsWorld.LiveColliders3D())
            {
                if (((layerMask >> c.gameObject.layer) & 1) == 0) continue;
                if (c.isTrigger && !hitTriggers) continue;
                Shape3D s = c.GetShape();
                if (!Geometry3D.Raycast(s, radius, origin, dir, maxDistance, out float t, out Vector3 n)) continue;
                Vector3 point = radius > 0f ? Geometry3D.ClosestPoint(s, origin + dir * t) : origin + dir * t;
                hits.Add(new RaycastHit(c, point, n, t));
            }
            // Hits are sorted nearest first, so RaycastAll returns them in distance order, unlike
            // Unity, where the order of RaycastAll results is undefined.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, 0f, direction, maxDistance, layerMask, queryTriggerInteraction).Length > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit[] hits = Cast(ray.origin, 0f, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray.origin, 0f, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit[] hits = Cast(origin, radius, direction, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        /// <summary>The colliders (up to results.Length) whose shape comes within radius of position.</summary>
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            bool hitTriggers = queryTriggerInteraction == QueryTriggerInteraction.Collide
                || (queryTriggerInteraction == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            int count = 0;
            foreach (Collider c in PhysicsWorld.LiveColliders3D())
            {
                if (count == results.Length) break;
                if (((layerMask >> c.gameObject.layer) & 1) == 0 || (c.isTrigger && !hitTriggers)) continue;
                if ((Geometry3D.ClosestPoint(c.GetShape(), position) - position).sqrMagnitude <= radius * radius) results[count++] = c;
            }
            return count;
        }
    }
}
