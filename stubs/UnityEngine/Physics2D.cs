// Stand-in for Unity's 2D physics: box colliders, bodies that fall and stop on solid colliders,
// trigger enter/exit messages and a raycast against solid colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var scale = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), 1);
                return new Bounds(transform.position + Vector3.Scale(offset, s), Vector3.Scale(size, scale));
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => Engine.Components().OfType<Collider2D>().Where(Engine.Enabled).ToList();

        internal static void Simulate(float dt)
        {
            var colliders = Colliders();
            foreach (var body in colliders.Select(c => c.attachedRigidbody).Where(b => b).Distinct().ToList())
            {
                var v = body.velocity;
                if (body.isKinematic)
                {
                    body.transform.position += (Vector3)v * dt;
                    continue;
                }
                // Only gravity.y is used here. Unity applies the whole Physics2D.gravity vector
                // times gravityScale, and it also applies drag, which this stub leaves out.
                v.y += gravity.y * body.gravityScale * dt;
                var own = body.GetComponent<Collider2D>();
                var solids = colliders.Where(c => !c.isTrigger && c.attachedRigidbody != body).ToList();
                body.velocity = new Vector2(Move(body, own, solids, new Vector3(v.x * dt, 0)) ? 0 : v.x, v.y);
                body.velocity = new Vector2(body.velocity.x, Move(body, own, solids, new Vector3(0, v.y * dt)) ? 0 : v.y);
            }

            // Trigger messages go to both objects while either collider is a trigger and one has a body.
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((a.isTrigger || b.isTrigger) && (ra || rb) && ra != rb && a.bounds.Intersects(b.bounds)) now.Add((a, b));
                }
            }
            foreach (var (a, b) in now.Where(p => !overlaps.Contains(p)).ToList())
            {
                foreach (var c in a.gameObject.components.ToList()) Engine.Send(c, "OnTriggerEnter2D", b);
                foreach (var c in b.gameObject.components.ToList()) Engine.Send(c, "OnTriggerEnter2D", a);
            }
            foreach (var (a, b) in overlaps.Where(p => !now.Contains(p)).ToList())
            {
                if (a) foreach (var c in a.gameObject.components.ToList()) Engine.Send(c, "OnTriggerExit2D", b);
                if (b) foreach (var c in b.gameObject.components.ToList()) Engine.Send(c, "OnTriggerExit2D", a);
            }
            overlaps.Clear();
            overlaps.UnionWith(now);
        }

        /// <summary>Moves the body and pushes it back out of the first solid it overlaps; true when blocked.</summary>
        static bool Move(Rigidbody2D body, Collider2D own, List<Collider2D> solids, Vector3 delta)
        {
            body.transform.position += delta;
            if (!own || own.isTrigger) return false;
            foreach (var s in solids)
            {
                Bounds b = own.bounds, o = s.bounds;
                if (!b.Intersects(o)) continue;
                var back = delta.x > 0 ? o.min.x - b.max.x : delta.x < 0 ? o.max.x - b.min.x : 0;
                var up = delta.y > 0 ? o.min.y - b.max.y : delta.y < 0 ? o.max.y - b.min.y : 0;
                body.transform.position += new Vector3(back, up);
                return true;
            }
            return false;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            // Steps along the ray; fine enough for the short ground checks it serves.
            var solids = Colliders().Where(c => !c.isTrigger).ToList();
            for (float d = 0; d <= distance; d += 0.01f)
            {
                var p = (Vector3)origin + (Vector3)direction * d;
                // Trigger colliders are never hit, and points are only sampled every 0.01 units.
                // The hit carries only the collider. Unity's Raycast also hits triggers by default
                // and reports the point, normal and distance.
                var hit = solids.FirstOrDefault(c => c.bounds.Intersects(new Bounds(p, new Vector3(0.001f, 0.001f))));
                if (hit) return new RaycastHit2D { collider = hit };
            }
            return new RaycastHit2D();
        }
    }
}
