// Stands in for the Unity engine's physics: bodies move by their velocity, colliders keep their settings and are hit
// by casts as their bounds; nothing collides.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public RigidbodyConstraints constraints { get; set; }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        /// <summary>
        /// The position changes at once; Unity applies MovePosition during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            angularVelocity += mode == ForceMode.Impulse ? torque / mass : torque / mass * Time.fixedDeltaTime;
        }

        // Pushes the body away from the centre, weaker with distance, none beyond the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (explosionRadius > 0 && distance > explosionRadius) return;
            float falloff = explosionRadius > 0 ? 1f - distance / explosionRadius : 1f;
            AddForce(away.normalized * explosionForce * falloff);
        }

        internal override void EngineFixedUpdate()
        {
            if (isKinematic) return;
            // Gravity, drag and angularVelocity are not applied here, so the rotation never
            // changes and a body with useGravity only moves by the velocity it is given; Unity
            // applies all of these each physics step.
            Vector3 step = velocity * Time.fixedDeltaTime;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) step.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) step.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) step.z = 0;
            transform.position += step;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
    }

    public class MeshCollider : Collider
    {
    }

    public class CharacterJoint : Component
    {
        public bool enableCollision { get; set; }
        public float breakForce { get; set; } = float.PositiveInfinity;
    }

    // Handed to OnCollisionEnter by whatever stands for the physics: the other collider of the contact.
    public class Collision
    {
        public Collider collider { get; private set; }

        public Collision(Collider collider)
        {
            this.collider = collider;
        }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get; internal set; }
    }

    [System.Serializable]
    public struct LayerMask
    {
        public int value { get; set; }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask = new LayerMask();
            mask.value = intVal;
            return mask;
        }
    }

    // Casts test the enabled colliders of active objects, each as its bounds (an axis-aligned box; no rotation), and
    // answer the nearest hit. As in Unity, a collider the cast starts inside is not hit.
    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2); // all but Ignore Raycast, as Unity casts without a mask

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Cast(origin, 0, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(origin, 0, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo)
        {
            return Cast(origin, radius, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, radius, direction, out hitInfo, maxDistance, layerMask);
        }

        static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero)
                return false;
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                Vector3 center, half;
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || !Bounds(c, radius, out center, out half))
                    continue;
                float distance;
                if (Enter(origin - center, dir, half, out distance) && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    found = true;
                    // For a SphereCast this point is where the sphere's centre stands at the hit,
                    // not the contact point on the collider's surface that Unity reports.
                    hitInfo = new RaycastHit { point = origin + dir * distance, distance = distance, collider = c, transform = c.transform };
                }
            }
            return found;
        }

        // The collider's world bounds, widened by the cast's radius.
        static bool Bounds(Collider c, float radius, out Vector3 center, out Vector3 half)
        {
            Vector3 scale = c.transform.lossyScale;
            scale = new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z));
            float widest = Mathf.Max(scale.x, scale.y, scale.z);
            center = Vector3.zero;
            half = Vector3.zero;
            // Only box, sphere and capsule colliders give bounds, so a MeshCollider is never hit
            // by a cast, unlike Unity, which casts against the mesh's shape.
            if (c is BoxCollider box)
            {
                center = box.center;
                half = Vector3.Scale(box.size, scale) / 2;
            }
            else if (c is SphereCollider sphere)
            {
                center = sphere.center;
                half = Vector3.one * sphere.radius * widest;
            }
            else if (c is CapsuleCollider capsule)
            {
                center = capsule.center;
                float r = capsule.radius * Mathf.Max(scale.x, scale.z);
                half = new Vector3(r, Mathf.Max(capsule.height * scale.y / 2, r), r);
            }
            else
                return false;
            center = c.transform.TransformPoint(center);
            half += Vector3.one * radius;
            return true;
        }

        // Where a ray from 'from' (relative to the box's centre) enters the box; false when it starts inside or misses.
        static bool Enter(Vector3 from, Vector3 dir, Vector3 half, out float distance)
        {
            float[] f = { from.x, from.y, from.z }, d = { dir.x, dir.y, dir.z }, h = { half.x, half.y, half.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (Mathf.Abs(f[i]) > h[i])
                        near = float.PositiveInfinity;
                    continue;
                }
                float a = (-h[i] - f[i]) / d[i], b = (h[i] - f[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(a, b));
                far = Mathf.Min(far, Mathf.Max(a, b));
            }
            distance = near;
            return near > 0 && near <= far;
        }
    }
}
