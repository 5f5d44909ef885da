// Stand-in for the Unity engine's 2D physics (Rigidbody2D, colliders, contacts and their messages),
// the 3D pointer raycast against BoxColliders, layers, and the orthographic Camera.
// Plain boxes: every collider is tested by its world-aligned bounding box.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;
        /// <summary>Kinematic bodies are not moved by the physics; they only report contacts.</summary>
        public bool isKinematic;

        /// <summary>A force applied over one physics frame.</summary>
        public void AddForce(Vector2 force) { velocity += force / mass * Engine.Step; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal abstract void Bounds(out Vector2 min, out Vector2 max);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override void Bounds(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(float.MaxValue, float.MaxValue);
            max = new Vector2(float.MinValue, float.MinValue);
            for (int i = 0; i < 4; i++)
            {
                Vector2 corner = offset + new Vector2(size.x * (i % 2 - 0.5f), size.y * (i / 2 - 0.5f));
                Vector2 p = transform.TransformPoint(corner);
                min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
                max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override void Bounds(out Vector2 min, out Vector2 max)
        {
            Vector2 c = transform.TransformPoint(offset);
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            min = c - new Vector2(r, r);
            max = c + new Vector2(r, r);
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float MaxMove = 0.1f;
        static readonly bool[,] ignored = new bool[32, 32];
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
        }

        /// <summary>Moves dynamic bodies in steps of at most MaxMove, then finds new contacts after each.</summary>
        internal static void Simulate(float dt)
        {
            if (dt <= 0) return;
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            float fastest = 0;
            foreach (GameObject go in Engine.objects.ToArray())
            {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body == null || body.isKinematic || !go.activeInHierarchy) continue;
                bodies.Add(body);
                fastest = Math.Max(fastest, body.velocity.magnitude * dt);
            }
            int steps = Math.Clamp((int)Math.Ceiling(fastest / MaxMove), 1, 100);
            float h = dt / steps;
            for (int s = 0; s < steps; s++)
            {
                foreach (Rigidbody2D body in bodies)
                {
                    if (!body.gameObject.activeInHierarchy) continue;
                    body.velocity += gravity * body.gravityScale * h;
                    body.transform.position += (Vector3)(body.velocity * h);
                }
                Contacts();
            }
        }

        static bool Live(Collider2D c) { return c.enabled && c.gameObject.activeInHierarchy; }

        static void Contacts()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is Collider2D col && col.enabled) colliders.Add(col);
                }
            }
            HashSet<(int, int)> now = new HashSet<(int, int)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.GetComponent<Rigidbody2D>(), rb = b.GetComponent<Rigidbody2D>();
                    if (ra == null && rb == null || !Live(a) || !Live(b) || ignored[a.gameObject.layer, b.gameObject.layer]) continue;
                    if (!Overlap(a, b, out Vector2 normal, out float depth)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        (int, int) key = (a.GetInstanceID(), b.GetInstanceID());
                        now.Add(key);
                        // Only entry is reported. Unlike Unity, no OnTriggerStay2D or
                        // OnTriggerExit2D is sent when a pair stays in contact or separates.
                        if (touching.Contains(key)) continue;
                        Notify(a.gameObject, "OnTriggerEnter2D", b);
                        Notify(b.gameObject, "OnTriggerEnter2D", a);
                        continue;
                    }
                    // Only the first dynamic body of the pair is pushed out, and its velocity is
                    // fully reflected. Each overlapping step sends OnCollisionEnter2D again, with
                    // no stay or exit messages. Unity moves both dynamic bodies by mass, does not
                    // bounce by default, and sends Enter once per new contact.
                    if (ra != null && !ra.isKinematic) Bounce(ra, normal, depth);
                    else if (rb != null && !rb.isKinematic) Bounce(rb, -normal, depth);
                    else continue;
                    Notify(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Notify(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
            touching = now;
        }

        /// <summary>The normal points from b to a along the axis of least overlap.</summary>
        static bool Overlap(Collider2D a, Collider2D b, out Vector2 normal, out float depth)
        {
            a.Bounds(out Vector2 amin, out Vector2 amax);
            b.Bounds(out Vector2 bmin, out Vector2 bmax);
            float dx = Math.Min(amax.x, bmax.x) - Math.Max(amin.x, bmin.x);
            float dy = Math.Min(amax.y, bmax.y) - Math.Max(amin.y, bmin.y);
            bool x = dx < dy;
            depth = x ? dx : dy;
            normal = x ? new Vector2(amin.x + amax.x < bmin.x + bmax.x ? -1 : 1, 0)
                       : new Vector2(0, amin.y + amax.y < bmin.y + bmax.y ? -1 : 1);
            return dx > 0 && dy > 0;
        }

        static void Bounce(Rigidbody2D body, Vector2 normal, float depth)
        {
            body.transform.position += (Vector3)(normal * depth);
            if (Vector2.Dot(body.velocity, normal) < 0) body.velocity = Vector2.Reflect(body.velocity, normal);
        }

        static void Notify(GameObject go, string message, object argument)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b) Engine.Send(b, message, argument);
            }
        }

        /// <summary>OnMouseDown to the first collider under the pointer.</summary>
        internal static void MouseDown(Vector3 screenPosition)
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            Vector2 p = cam.ScreenToWorldPoint(screenPosition);
            // The first object in scene order whose first Collider2D contains the point gets the
            // message, whatever its depth. Unity picks the nearest collider under the pointer.
            foreach (GameObject go in Engine.objects.ToArray())
            {
                Collider2D c = go.GetComponent<Collider2D>();
                if (c == null || !Live(c)) continue;
                c.Bounds(out Vector2 min, out Vector2 max);
                if (p.x < min.x || p.x > max.x || p.y < min.y || p.y > max.y) continue;
                Notify(go, "OnMouseDown", null);
                return;
            }
        }

        internal static void Reset()
        {
            touching.Clear();
        }
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName) { return Array.IndexOf(Engine.Layers, layerName); }
    }

    /// <summary>A 3D box for the pointer raycast.</summary>
    public class BoxCollider : Behaviour
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        /// <summary>True when the ray meets an enabled BoxCollider within maxDistance.</summary>
        public static bool Raycast(Ray ray, float maxDistance)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box == null || !box.enabled || !go.activeInHierarchy) continue;
                Vector3 c = box.transform.TransformPoint(box.center), h = Vector3.Scale(box.size, box.transform.lossyScale) / 2;
                // near starts at 0, so a ray whose origin lies inside a box hits it, whereas
                // Unity's Raycast does not detect colliders that contain the origin.
                float near = 0, far = maxDistance;
                bool hit = true;
                for (int axis = 0; axis < 3 && hit; axis++)
                {
                    float o = Get(ray.origin, axis), d = Get(ray.direction, axis), lo = Get(c, axis) - Math.Abs(Get(h, axis)), hi = Get(c, axis) + Math.Abs(Get(h, axis));
                    if (Math.Abs(d) < 1e-6f)
                    {
                        hit = o >= lo && o <= hi;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    hit = near <= far;
                }
                if (hit) return true;
            }
            return false;
        }

        static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
    }

    /// <summary>An orthographic camera looking along +z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x / Screen.width * 2 - 1) * HalfWidth,
                               c.y + (position.y / Screen.height * 2 - 1) * orthographicSize, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(((position.x - c.x) / HalfWidth + 1) / 2 * Screen.width,
                               ((position.y - c.y) / orthographicSize + 1) / 2 * Screen.height, position.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward);
        }
    }
}
