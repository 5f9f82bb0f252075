// Stand-in for Unity's 2D physics: box colliders around their transforms, a point raycast that
// hits the top one, and trigger enter messages for boxes that start to overlap.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1f, 1f);
        public bool isTrigger;

        /// <summary>
        /// The box ignores rotation, has no offset and uses only the local scale, while Unity's
        /// BoxCollider2D follows the world rotation and scale and has an offset.
        /// </summary>
        internal Rect Box()
        {
            Vector3 scale = transform.localScale;
            float w = size.x * Mathf.Abs(scale.x), h = size.y * Mathf.Abs(scale.y);
            Vector3 p = transform.position;
            return new Rect(p.x - w / 2, p.y - h / 2, w, h);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static Physics2D()
        {
            Engine.resetters.Add(() => touching.Clear());
        }

        // Only the origin counts: the top (smallest z, then drawn last) box that contains it.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            Collider2D top = null;
            foreach (Collider2D c in Colliders())
            {
                Rect box = c.Box();
                bool inside = origin.x >= box.x && origin.x <= box.x + box.width && origin.y >= box.y && origin.y <= box.y + box.height;
                if (inside && (top == null || c.transform.position.z <= top.transform.position.z))
                    top = c;
            }
            return new RaycastHit2D { collider = top };
        }

        // Once a frame: OnTriggerEnter2D to both sides of each pair that began to overlap.
        internal static void Step()
        {
            List<Collider2D> all = Colliders();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // No Rigidbody2D is needed here; Unity sends trigger messages only when one of
                    // the two has one.
                    if ((a.isTrigger || b.isTrigger) && Overlap(a.Box(), b.Box()))
                        now.Add((a, b));
                }
            }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                if (touching.Contains((a, b)) || touching.Contains((b, a)))
                    continue;
                Send(a, b);
                Send(b, a);
            }
            touching = now;
        }

        private static void Send(Collider2D to, Collider2D other)
        {
            foreach (Component c in to.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                    Engine.SendMessage(mb, "OnTriggerEnter2D", other);
            }
        }

        private static bool Overlap(Rect a, Rect b)
        {
            return a.x < b.x + b.width && b.x < a.x + a.width && a.y < b.y + b.height && b.y < a.y + a.height;
        }

        private static List<Collider2D> Colliders()
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (GameObject go in Engine.AllObjects())
            {
                foreach (Component c in go.components)
                {
                    if (c is Collider2D col && col.isActiveAndEnabled)
                        found.Add(col);
                }
            }
            return found;
        }
    }
}
