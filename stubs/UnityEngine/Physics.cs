// Stand-in for the engine's (UnityEngine's) physics: box colliders the size of their object's
// lossyScale, axis-aligned; ray and sphere queries on a layer mask; rigidbodies moved by velocity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        internal Vector3 min { get { return transform.position - Half(); } }
        internal Vector3 max { get { return transform.position + Half(); } }

        /// <summary>
        /// The half-extents ignore the object's rotation and any BoxCollider size and center, which
        /// Unity applies to a box collider.
        /// </summary>
        Vector3 Half()
        {
            Vector3 s = transform.lossyScale;
            return new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)) * 0.5f;
        }
    }

    public class BoxCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        // The engine's contact offset: a sphere that touches a collider within it reaches it.
        const float contactOffset = 0.01f;

        /// <summary>
        /// Every query here takes -1, all layers, as its default mask, while Unity's Raycast and
        /// OverlapSphere default to Physics.DefaultRaycastLayers, which leaves out the Ignore
        /// Raycast layer.
        /// </summary>
        static IEnumerable<Collider> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask);
        }

        // The nearest collider the ray enters within maxDistance; one that holds the origin is not
        // reported.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 min = c.min, max = c.max;
                float near = 0, far = maxDistance;
                bool inside = true;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    inside &= origin[i] >= min[i] && origin[i] <= max[i];
                    if (d[i] == 0)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) far = -1;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (inside || near > far || (hitInfo.collider != null && near >= hitInfo.distance)) continue;
                hitInfo.collider = c;
                hitInfo.distance = near;
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            return Colliders(layerMask).Where(c =>
            {
                Vector3 min = c.min, max = c.max;
                Vector3 closest = new Vector3(
                    System.Math.Clamp(position.x, min.x, max.x),
                    System.Math.Clamp(position.y, min.y, max.y),
                    System.Math.Clamp(position.z, min.z, max.z));
                return (closest - position).magnitude <= radius + contactOffset;
            }).ToArray();
        }
    }
}
