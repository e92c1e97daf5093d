// Stand-in for the Unity engine: rigidbodies, colliders and Physics.OverlapBox (no gravity, no
// collision response; the player loop moves bodies and sends the trigger and collision messages).
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A 3D body that moves by its velocity each fixed step unless kinematic.</summary>
    public sealed class Rigidbody : Component
    {
        [NonSerialized]
        public Vector3 velocity;
        public bool isKinematic;

        /// <summary>A continuous force (mass 1) over one fixed step.</summary>
        public void AddForce(Vector3 force)
        {
            if (!isKinematic)
            {
                velocity += force * Time.fixedDeltaTime;
            }
        }

        /// <summary>A force away from the point, falling linearly to nothing at the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 d = transform.position - explosionPosition;
            float dist = d.magnitude;
            if (isKinematic || dist > explosionRadius)
            {
                return;
            }
            Vector3 dir = dist > 1e-5f ? d / dist : Vector3.up;
            float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            AddForce(dir * (explosionForce * falloff));
        }
    }

    /// <summary>A 2D body that moves by its velocity each fixed step unless kinematic.</summary>
    public sealed class Rigidbody2D : Component
    {
        [NonSerialized]
        public Vector2 velocity;
        public bool isKinematic;
    }

    /// <summary>Base of the 3D colliders.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The world-space box around the collider.</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    /// <summary>A box collider (center and size in local space).</summary>
    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds => Box(transform, center, size);

        internal static Bounds Box(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 c = t.TransformPoint(center);
            Vector3 ax = t.TransformPoint(center + new Vector3(size.x * 0.5f, 0f, 0f)) - c;
            Vector3 ay = t.TransformPoint(center + new Vector3(0f, size.y * 0.5f, 0f)) - c;
            Vector3 az = t.TransformPoint(center + new Vector3(0f, 0f, size.z * 0.5f)) - c;
            var b = new Bounds(c, Vector3.zero);
            b.extents = new Vector3(Abs(ax.x) + Abs(ay.x) + Abs(az.x), Abs(ax.y) + Abs(ay.y) + Abs(az.y), Abs(ax.z) + Abs(ay.z) + Abs(az.z));
            return b;
        }

        static float Abs(float f) => Mathf.Abs(f);
    }

    /// <summary>Base of the 2D colliders.</summary>
    public class Collider2D : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    /// <summary>A 2D box collider (offset and size in local space).</summary>
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1f, 1f);

        public override Bounds bounds => BoxCollider.Box(transform, offset, new Vector3(size.x, size.y, 0f));
    }

    /// <summary>What OnCollisionEnter receives: the other collider.</summary>
    public sealed class Collision
    {
        internal Collision(Collider other) => collider = other;

        public Collider collider { get; }

        public GameObject gameObject => collider.gameObject;

        public Transform transform => collider.transform;
    }

    /// <summary>Queries on the active colliders.</summary>
    public static class Physics
    {
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) => OverlapBox(center, halfExtents, Quaternion.identity);

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
            var box = new Bounds(center, Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f);
                box.Encapsulate(center + orientation * Vector3.Scale(corner, halfExtents));
            }
            return Engine.Colliders3D().Where(c => c.bounds.Intersects(box)).ToArray();
        }
    }
}
