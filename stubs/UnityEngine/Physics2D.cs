// Stand-in for Unity's 2D physics: bodies with gravity that land on solid colliders, and trigger
// enter/exit callbacks for overlapping box colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
        public float gravityScale = 1f;
        internal Vector2? target;

        public Vector2 position => transform.position;

        // 次の物理ステップでこの位置へ動かす
        public void MovePosition(Vector2 position) => target = position;
    }

    public class Collider2D : Component
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal Vector2 center => transform.TransformPoint(offset);

        /// <summary>
        /// The box test uses the raw size and ignores transform scale and rotation, whereas Unity
        /// scales a BoxCollider2D with its transform.
        /// </summary>
        internal bool Overlaps(Collider2D o) =>
            Mathf.Abs(center.x - o.center.x) < (size.x + o.size.x) / 2 && Mathf.Abs(center.y - o.center.y) < (size.y + o.size.y) / 2;

        // 自分か親のボディ
        internal Rigidbody2D body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D { }

    static class Physics2D
    {
        const float gravity = -9.81f;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // ボディを動かし、着地させ、トリガーの出入りを知らせる
        internal static void Step()
        {
            Collider2D[] colliders = Engine.Active().SelectMany(g => g.components.OfType<Collider2D>()).ToArray();
            foreach (Rigidbody2D rb in Engine.Active().Select(g => g.GetComponent<Rigidbody2D>()).Where(rb => rb != null))
            {
                if (rb.bodyType == RigidbodyType2D.Static) continue;
                if (rb.bodyType == RigidbodyType2D.Dynamic) rb.velocity.y += gravity * rb.gravityScale * Time.deltaTime;
                rb.transform.position = rb.target.HasValue ? rb.target.Value : rb.transform.position + (Vector3)(rb.velocity * Time.deltaTime);
                rb.target = null;
                Collider2D own = rb.GetComponent<Collider2D>();
                // Only falling dynamic bodies are pushed out, and only upward onto a collider's
                // top. Unity's solver also blocks bodies sideways and from below.
                if (rb.bodyType != RigidbodyType2D.Dynamic || own == null || own.isTrigger || rb.velocity.y > 0) continue;
                foreach (Collider2D ground in colliders.Where(c => !c.isTrigger && c.body != rb && own.Overlaps(c)))
                {
                    float top = ground.center.y + ground.size.y / 2;
                    rb.transform.position += new Vector3(0, top - (own.center.y - own.size.y / 2));
                    rb.velocity.y = 0;
                }
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && (a.body == null || a.body != b.body) && a.Overlaps(b)) now.Add((a, b));
                }
            }
            foreach (var (a, b) in now.Where(p => !touching.Contains(p))) Send(a, b, "OnTriggerEnter2D");
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && p.Item1 != null && p.Item2 != null)) Send(a, b, "OnTriggerExit2D");
            touching = now;
        }

        static void Send(Collider2D a, Collider2D b, string message)
        {
            foreach (MonoBehaviour mb in a.gameObject.components.OfType<MonoBehaviour>()) Engine.Call(mb, message, b);
            foreach (MonoBehaviour mb in b.gameObject.components.OfType<MonoBehaviour>()) Engine.Call(mb, message, a);
        }
    }
}
