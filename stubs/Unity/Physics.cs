// Stand-in for Unity (UnityEngine): the engine is not rebuilt. Rigidbodies integrated each fixed
// step, box colliders, raycasts and trigger enters; no collision response (the game needs none).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        /// <summary>
        /// This is always the collider's own transform here. Unity gives the transform of the
        /// attached rigidbody when there is one, and otherwise the collider's.
        /// </summary>
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 2;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                b.Encapsulate(t.TransformPoint(center + Vector3.Scale(corner, size)));
            }
            return b;
        }

        static List<Collider> ActiveColliders()
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (c.enabled) found.Add(c);
                }
            }
            return found;
        }

        /// <summary>The nearest collider the ray enters, skipping the Ignore Raycast layer.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            Ray ray = new Ray(origin, direction);
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider c in ActiveColliders())
            {
                float d;
                // Each collider is tested by its axis-aligned world bounds, so a rotated box is
                // hit as the larger box that encloses it. Unity tests the box itself.
                if (c.gameObject.layer != IgnoreRaycastLayer && c.bounds.IntersectRay(ray, out d) && d <= maxDistance && d < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo); }

        internal static void Step(float dt)
        {
            List<Collider> colliders = ActiveColliders();
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (Collider c in colliders)
            {
                Rigidbody rb = c.GetComponentInParent<Rigidbody>();
                if (rb != null && !bodies.Contains(rb)) bodies.Add(rb);
            }
            foreach (GameObject go in Engine.objects.ToArray())
            {
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb == null || rb.isKinematic || !go.activeInHierarchy) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
            }
            touching.RemoveWhere(pair => pair.Item1.destroyed || pair.Item2.destroyed);
            foreach (Rigidbody rb in bodies)
            {
                foreach (Collider own in rb.GetComponentsInChildren<Collider>())
                {
                    foreach (Collider trigger in colliders)
                    {
                        if (!trigger.isTrigger || trigger.GetComponentInParent<Rigidbody>() == rb) continue;
                        if (!own.bounds.Intersects(trigger.bounds))
                        {
                            touching.Remove((own, trigger));
                        }
                        else if (touching.Add((own, trigger)))
                        {
                            Enter(own.gameObject, trigger);
                            if (rb.gameObject != own.gameObject) Enter(rb.gameObject, trigger);
                            Enter(trigger.gameObject, own);
                        }
                    }
                }
            }
        }

        static void Enter(GameObject go, Collider other)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Engine.Send(mb, "OnTriggerEnter", other);
        }
    }

    public class Rigidbody : Component
    {
        Vector3 m_Velocity;
        [SerializeField] bool m_IsKinematic;
        public float mass = 1f;
        public bool useGravity = true;
        public RigidbodyInterpolation interpolation;

        /// <summary>A kinematic body ignores a new velocity.</summary>
        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { if (!m_IsKinematic) m_Velocity = value; }
        }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set
            {
                m_IsKinematic = value;
                if (value) m_Velocity = Vector3.zero;
            }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Force mode scales by Time.deltaTime at the moment of the call, whereas Unity applies
            // a force over the physics step using the fixed time step.
            velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.deltaTime;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds { get { return Physics.WorldBounds(transform, center, size); } }
    }
}
