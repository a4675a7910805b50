// Stand-in for Unity's Physics and NavMesh: ray casts against the colliders' boxes; agents keep their
// destination and move straight towards it each frame. No physics is simulated.
using System;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider collider { get; internal set; }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit, maxDistance, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            bool any = false;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                RaycastHit h;
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || !Cast(c, ray, out h, maxDistance)) continue;
                if (!any || h.distance < hit.distance) hit = h;
                any = true;
            }
            return any;
        }

        internal static bool Cast(Collider c, Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            var box = c as BoxCollider;
            var center = c.transform.TransformPoint(box == null ? Vector3.zero : box.center);
            // A collider that is not a BoxCollider counts as a unit box scaled by its transform,
            // while Unity casts against the real shape.
            var half = Vector3.Scale(c.transform.lossyScale, box == null ? Vector3.one : box.size) * 0.5f;
            // Starting near at 0 makes a ray that begins inside a box hit it at distance 0, while
            // Unity misses colliders that contain the ray's origin.
            float near = 0f, far = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = center[i] - Math.Abs(half[i]), hi = center[i] + Math.Abs(half[i]);
                if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return false;
            }
            hit = new RaycastHit { collider = c, distance = near, point = ray.GetPoint(near) };
            return true;
        }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit hit;
            // direction is ignored here: this casts against 3D colliders along +z, not along
            // direction as Unity does.
            return Physics.Raycast(new Ray(new Vector3(origin.x, origin.y, -1000f), Vector3.forward), out hit) ? new RaycastHit2D { collider = hit.collider } : new RaycastHit2D();
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : MonoBehaviour
    {
        Vector3 target;
        bool hasTarget;
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool pathPending { get { return false; } }
        public float remainingDistance { get { return hasTarget ? Vector3.Distance(transform.position, target) : 0f; } }
        /// <summary>
        /// Clears isStopped, which Unity's SetDestination leaves as it was.
        /// </summary>
        public bool SetDestination(Vector3 p) { target = p; hasTarget = true; isStopped = false; return true; }
        void Update()
        {
            if (!hasTarget || isStopped) return;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
    }

    public class NavMeshObstacle : Behaviour { }
}
