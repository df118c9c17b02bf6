// Stands in for Unity's 2D physics: boxes without rotation, gravity, push-out, contact messages and
// a downward box cast. Leaves out rotation, mass, friction and all other shapes and queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool simulated = true;
        public RigidbodyType2D bodyType;
        public float gravityScale = 1;

        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public record struct RaycastHit2D(Collider2D collider, float distance)
    {
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new();

        // Casts straight down whatever the angle and direction; misses colliders that the box starts inside.
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction)
        {
            RaycastHit2D hit = new RaycastHit2D(null, float.MaxValue);
            foreach (BoxCollider2D other in Colliders())
            {
                Vector2 gap = Gap(origin, size, other);
                if (gap.x < 0 && gap.y >= 0 && gap.y < hit.distance && other.transform.position.y < origin.y)
                {
                    hit = new RaycastHit2D(other, gap.y);
                }
            }
            return hit;
        }

        internal static void Simulate()
        {
            foreach (BoxCollider2D own in Colliders())
            {
                Rigidbody2D body = own.GetComponent<Rigidbody2D>();
                if (body?.bodyType != RigidbodyType2D.Dynamic)
                {
                    continue;
                }
                body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
                own.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                foreach (BoxCollider2D other in Colliders().Where(c => c != own && !c.isTrigger && !own.isTrigger))
                {
                    Vector2 gap = Gap(own.transform.position, own.size, other);
                    Vector3 away = own.transform.position - other.transform.position;
                    if (gap.x < 0 && gap.y < 0)
                    {
                        bool alongX = gap.x > gap.y;
                        own.transform.position -= alongX ? new Vector3(gap.x * Math.Sign(away.x), 0, 0) : new Vector3(0, gap.y * Math.Sign(away.y), 0);
                        body.velocity = alongX ? new Vector2(0, body.velocity.y) : new Vector2(body.velocity.x, 0);
                    }
                }
            }

            // Each side of a new contact gets its message; meeting edge to edge counts as touching.
            HashSet<(Collider2D, Collider2D)> now = new();
            List<BoxCollider2D> colliders = Colliders();
            foreach (BoxCollider2D own in colliders)
            {
                foreach (BoxCollider2D other in colliders.Where(c => c != own && (c.GetComponent<Rigidbody2D>() ?? own.GetComponent<Rigidbody2D>()) != null))
                {
                    Vector2 gap = Gap(own.transform.position, own.size, other);
                    if (gap.x > 0.0001f || gap.y > 0.0001f || !now.Add((own, other)) || touching.Contains((own, other)))
                    {
                        continue;
                    }
                    bool trigger = own.isTrigger || other.isTrigger;
                    foreach (Component component in own.gameObject.components.ToList())
                    {
                        Engine.Send(component, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D",
                            trigger ? other : new Collision2D { gameObject = other.gameObject });
                    }
                }
            }
            touching = now;
        }

        // Active colliders whose body, if any, is simulated.
        static List<BoxCollider2D> Colliders() =>
            GameObject.all.Where(o => o.activeSelf && o.GetComponent<Rigidbody2D>()?.simulated != false)
                .Select(o => o.GetComponent<BoxCollider2D>()).Where(c => c != null).ToList();

        // Distances between a box and a collider along x and y; negative where they overlap.
        static Vector2 Gap(Vector2 centre, Vector2 size, BoxCollider2D other)
        {
            Vector3 away = (Vector3)centre - other.transform.position;
            return new Vector2(Math.Abs(away.x) - (size.x + other.size.x) / 2, Math.Abs(away.y) - (size.y + other.size.y) / 2);
        }
    }
}
