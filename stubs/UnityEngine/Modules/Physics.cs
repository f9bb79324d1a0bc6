// Stand-in for UnityEngine.Physics (Unity engine): ray and box queries against the axis-aligned bounds of active, enabled colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        // The nearest collider hit by the ray; among equally near hits (e.g. neighbouring tiles of one height)
        // the one whose centre is closest to the ray wins.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool found = false;
            float bestDistance = 0f;
            float bestOffset = 0f;
            foreach (Collider collider in ActiveColliders(layerMask))
            {
                Bounds bounds = collider.bounds;
                if (!Intersect(ray, bounds, out float distance) || distance > maxDistance)
                {
                    continue;
                }
                Vector3 toCenter = bounds.center - ray.GetPoint(distance);
                float offset = (toCenter - ray.direction * Vector3.Dot(toCenter, ray.direction)).sqrMagnitude;
                if (!found || distance < bestDistance - 1E-04f || (distance <= bestDistance + 1E-04f && offset < bestOffset))
                {
                    found = true;
                    bestDistance = distance;
                    bestOffset = offset;
                    hitInfo = new RaycastHit(collider, ray.GetPoint(distance), distance);
                }
            }
            return found;
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
        {
            Bounds box = Collider.WorldBounds(center, halfExtents * 2f, orientation);
            List<Collider> result = new List<Collider>();
            foreach (Collider collider in ActiveColliders(layerMask))
            {
                Bounds bounds = collider.bounds;
                if (bounds.min.x <= box.max.x && bounds.max.x >= box.min.x
                    && bounds.min.y <= box.max.y && bounds.max.y >= box.min.y
                    && bounds.min.z <= box.max.z && bounds.max.z >= box.min.z)
                {
                    result.Add(collider);
                }
            }
            return result.ToArray();
        }

        private static IEnumerable<Collider> ActiveColliders(int layerMask)
        {
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider.enabled && (layerMask & (1 << collider.gameObject.layer)) != 0)
                {
                    yield return collider;
                }
            }
        }

        // Slab test of a ray against an axis-aligned box; distance 0 when the ray starts inside.
        private static bool Intersect(Ray ray, Bounds bounds, out float distance)
        {
            float tMin = 0f;
            float tMax = float.PositiveInfinity;
            Vector3 min = bounds.min;
            Vector3 max = bounds.max;
            for (int axis = 0; axis < 3; axis++)
            {
                float origin = axis == 0 ? ray.origin.x : axis == 1 ? ray.origin.y : ray.origin.z;
                float direction = axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z;
                float low = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                float high = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (direction == 0f)
                {
                    if (origin < low || origin > high)
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (low - origin) / direction;
                float t2 = (high - origin) / direction;
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                }
                tMin = System.Math.Max(tMin, t1);
                tMax = System.Math.Min(tMax, t2);
                if (tMin > tMax)
                {
                    distance = 0f;
                    return false;
                }
            }
            distance = tMin;
            return true;
        }
    }

    public struct RaycastHit
    {
        private Collider colliderValue;

        internal RaycastHit(Collider collider, Vector3 point, float distance)
        {
            colliderValue = collider;
            this.point = point;
            this.distance = distance;
        }

        public Collider collider => colliderValue;

        public Vector3 point { get; }

        public float distance { get; }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        // World-space axis-aligned bounds.
        public Bounds bounds => LocalBounds(out Vector3 center, out Vector3 size)
            ? WorldBounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size), transform.rotation)
            : new Bounds(transform.position, Vector3.zero);

        internal virtual bool LocalBounds(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.zero;
            return false;
        }

        // The axis-aligned box around a rotated box.
        internal static Bounds WorldBounds(Vector3 center, Vector3 size, Quaternion rotation)
        {
            Vector3 ax = rotation * new Vector3(size.x, 0f, 0f);
            Vector3 ay = rotation * new Vector3(0f, size.y, 0f);
            Vector3 az = rotation * new Vector3(0f, 0f, size.z);
            return new Bounds(center, new Vector3(
                System.Math.Abs(ax.x) + System.Math.Abs(ay.x) + System.Math.Abs(az.x),
                System.Math.Abs(ax.y) + System.Math.Abs(ay.y) + System.Math.Abs(az.y),
                System.Math.Abs(ax.z) + System.Math.Abs(ay.z) + System.Math.Abs(az.z)));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool LocalBounds(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            size = this.size;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override bool LocalBounds(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            size = Vector3.one * (radius * 2f);
            return true;
        }
    }

    // Bounds come from sharedMesh.bounds; without a mesh the collider is a unit box.
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        internal override bool LocalBounds(out Vector3 center, out Vector3 size)
        {
            if (sharedMesh == null)
            {
                center = Vector3.zero;
                size = Vector3.one;
                return true;
            }
            Bounds meshBounds = sharedMesh.bounds;
            center = meshBounds.center;
            size = meshBounds.size;
            return true;
        }
    }
}
