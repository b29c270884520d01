// Stands in for the Unity engine: 2D physics parts. No simulation; the host delivers contacts (EngineHost.Contact/Trigger).
using System;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public RigidbodyConstraints2D constraints;

        // A force over one physics step changes the velocity of a dynamic body (no torque here).
        public void AddForceAtPosition(Vector2 force, Vector2 position)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            Vector2 dv = force * (Time.fixedDeltaTime / mass);
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
            {
                dv.x = 0;
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
            {
                dv.y = 0;
            }
            velocity += dv;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public virtual Bounds bounds
        {
            // A plain Collider2D has an empty box at its object's position and, below, holds no
            // point, so a collider type without its own override is never hit by Raycast; in Unity
            // each collider type reports its own shape.
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        public virtual bool OverlapPoint(Vector2 point)
        {
            return false;
        }
    }

    // A box of size around offset, in the object's space (scaled and rotated with it).
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                Vector3 hi = -lo;
                for (int i = 0; i < 4; i++)
                {
                    Vector3 p = transform.TransformPoint(new Vector3(offset.x + (i % 2 == 0 ? -0.5f : 0.5f) * size.x, offset.y + (i < 2 ? -0.5f : 0.5f) * size.y, 0));
                    lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
                    hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
                }
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            return Math.Abs(local.x - offset.x) <= size.x * 0.5f && Math.Abs(local.y - offset.y) <= size.y * 0.5f;
        }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other)
        {
            gameObject = other;
            collider = other.GetComponent<Collider2D>();
        }

        public GameObject gameObject { get; }
        public Collider2D collider { get; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        // A point query at origin (the only use here is with a zero direction): the enabled collider
        // of an active object that holds the point, the one nearest the camera (lowest z) first.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            Collider2D best = null;
            foreach (GameObject go in EngineHost.SceneObjects.Where(g => g.activeInHierarchy))
            {
                foreach (Collider2D c in go.components.OfType<Collider2D>())
                {
                    // Layers are not considered here; Unity's Raycast skips the Ignore Raycast
                    // layer by default.
                    if (c.enabled && !c.destroyed && c.OverlapPoint(origin) && (best == null || c.transform.position.z < best.transform.position.z))
                    {
                        best = c;
                    }
                }
            }
            return new RaycastHit2D { collider = best, point = origin };
        }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class HingeJoint2D : Joint2D
    {
    }

    public class SpringJoint2D : Joint2D
    {
        public float distance = 1;
        public float frequency;
    }

    public class SurfaceEffector2D : Behaviour
    {
        public float speed;
    }

    public class AreaEffector2D : Behaviour
    {
        public float forceMagnitude;
    }
}
