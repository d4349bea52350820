// A plain stand-in for the Unity 4 engine, not the engine: 2D physics that moves nothing by itself.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;

        // With mass 1, the force acts for one fixed step.
        public void AddForce(Vector2 force)
        {
            velocity = new Vector2(velocity.x + force.x * Time.fixedDeltaTime, velocity.y + force.y * Time.fixedDeltaTime);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class EdgeCollider2D : Collider2D
    {
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public class HingeJoint2D : Behaviour
    {
        public bool useLimits;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics2D
    {
        // Pairs of layers and pairs of colliders, each pair in both orders.
        internal static readonly HashSet<(object, object)> ignored = new HashSet<(object, object)>();

        // An enabled collider on a layer in the mask, within radius of the point, else null.
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (var o in Engine.scene)
            {
                // Tests only the object's position, not the collider's shape and size as Unity
                // does.
                Vector2 place = o.transform.position;
                float dx = place.x - point.x, dy = place.y - point.y;
                var collider = o.components.OfType<Collider2D>().FirstOrDefault(c => c.enabled);
                if ((layerMask & 1 << o.layer) != 0 && dx * dx + dy * dy <= radius * radius && collider != null)
                {
                    return collider;
                }
            }
            return null;
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) => Record(layer1, layer2, ignore);
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignored.Contains((layer1, layer2));
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true) => Record(collider1, collider2, ignore);
        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2) => ignored.Contains((collider1, collider2));

        static void Record(object a, object b, bool ignore)
        {
            foreach (var pair in new[] { (a, b), (b, a) })
            {
                if (ignore)
                {
                    ignored.Add(pair);
                }
                else
                {
                    ignored.Remove(pair);
                }
            }
        }
    }
}
