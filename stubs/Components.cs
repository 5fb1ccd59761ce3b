// Stand-in for the Unity engine's components (UnityEngine): sound that logs a line, renderers that hold
// their values, an animator that fires the host's animation events, and a plain 2D physics step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public string sortingLayerName;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class ParticleSystem : Component { }

    public class AudioClip : Object { }

    /// <summary>Each play logs one line with the object's name.</summary>
    public class AudioSource : Behaviour
    {
        public float pitch = 1;

        public void Play() => Sound(null);
        public void PlayOneShot(AudioClip clip) => Sound(clip);
        public void PlayDelayed(float delay) => Engine.Run(this, Engine.Later(delay, Play));

        void Sound(AudioClip clip) => Debug.Log("sound: " + gameObject.name + (clip is null ? "" : " " + clip.name));
    }

    /// <summary>A trigger calls the method that the host set for it on this object, after its delay.</summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, (float delay, string method)> events = new Dictionary<string, (float, string)>();

        public void SetTrigger(string name)
        {
            if (events.TryGetValue(name, out var e)) Engine.Run(this, Engine.Later(e.delay, () => gameObject.SendMessage(e.method)));
        }
    }

    public enum ForceMode2D { Force, Impulse }

    /// <summary>Mass 1: an impulse changes the velocity at once, a force over one step.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        internal List<Collider2D> touching = new List<Collider2D>();

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
    }

    /// <summary>An axis-aligned box about its object's position.</summary>
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal abstract Vector2 half { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 half => size * 0.5f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 half => new Vector2(radius, radius);
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Vector2 relativeVelocity;
    }

    static class Physics2D
    {
        static HashSet<(Collider2D body, Collider2D trigger)> inside = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() => inside.Clear();

        static bool Overlap(Collider2D a, Vector3 at, Collider2D b)
        {
            var p = b.transform.position;
            return Math.Abs(at.x - p.x) < a.half.x + b.half.x && Math.Abs(at.y - p.y) < a.half.y + b.half.y;
        }

        /// <summary>
        /// Gravity moves each dynamic body unless its next place overlaps a solid collider of another
        /// object: then it stays and stops, and a first touch sends OnCollisionEnter2D to both. Then the
        /// colliders of bodies that enter or leave a trigger send OnTriggerEnter2D or OnTriggerExit2D.
        /// </summary>
        internal static void Step()
        {
            var all = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
            var colliders = all.OfType<Collider2D>().Where(c => c.enabled).ToList();
            var bodies = all.OfType<Rigidbody2D>().ToList();
            foreach (var rb in bodies.Where(r => !r.isKinematic))
            {
                rb.velocity += new Vector2(0, -9.81f * Time.deltaTime);
                var next = rb.transform.position + (Vector3)(rb.velocity * Time.deltaTime);
                var own = colliders.Where(c => c.gameObject == rb.gameObject).ToList();
                var hits = colliders.Where(c => !c.isTrigger && c.gameObject != rb.gameObject && own.Any(m => Overlap(m, next, c))).ToList();
                if (hits.Count == 0) rb.transform.position = next;
                foreach (var c in hits.Except(rb.touching))
                {
                    var other = c.GetComponent<Rigidbody2D>();
                    var relative = rb.velocity - (other is null ? default : other.velocity);
                    rb.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = c.gameObject, relativeVelocity = relative });
                    c.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = rb.gameObject, relativeVelocity = relative });
                }
                if (hits.Count > 0) rb.velocity = default;
                rb.touching = hits;
            }
            var now = new HashSet<(Collider2D, Collider2D)>(
                from rb in bodies
                from m in colliders where m.gameObject == rb.gameObject
                from t in colliders where t.isTrigger && t.gameObject != rb.gameObject && Overlap(m, m.transform.position, t)
                select (m, t));
            foreach (var (m, t) in now.Except(inside).ToList())
            {
                t.gameObject.SendMessage("OnTriggerEnter2D", m);
                m.gameObject.SendMessage("OnTriggerEnter2D", t);
            }
            foreach (var (m, t) in inside.Except(now).ToList())
            {
                t.gameObject.SendMessage("OnTriggerExit2D", m);
                m.gameObject.SendMessage("OnTriggerExit2D", t);
            }
            inside = now;
        }
    }
}
