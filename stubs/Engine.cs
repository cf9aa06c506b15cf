// A plain stand-in for part of the Unity engine, not the engine: the frame loop and 2D physics.
// Engine is the host's side, not Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    internal class Coroutine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public double resumeAt;
    }

    // The build list, and what fills a scene that becomes active.
    public static string[] scenes;
    public static Action<Scene> loaded;
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<Coroutine> coroutines = new List<Coroutine>();
    static double time;

    // Runs one frame with these keys held.
    public static void Frame(params KeyCode[] held)
    {
        Input.previous = Input.held;
        Input.held = new HashSet<KeyCode>(held);
        time += Time.deltaTime;
        Send(objects, "Awake", b => !b.awoken && (b.awoken = true));
        Send(objects, "Start", b => !b.started && (b.started = true));
        if (Time.timeScale > 0)
        {
            Send(objects, "FixedUpdate", b => true);
            Physics2D.Simulate();
        }
        Send(objects, "Update", b => true);
        foreach (Coroutine coroutine in coroutines.ToArray())
        {
            if (coroutine.owner && coroutine.owner.gameObject.activeSelf && time + 1e-6 >= coroutine.resumeAt)
            {
                Resume(coroutine);
            }
        }
    }

    internal static void Resume(Coroutine coroutine)
    {
        if (coroutine.body.MoveNext())
        {
            coroutine.resumeAt = time + ((coroutine.body.Current as WaitForSeconds)?.seconds ?? 0);
        }
        else
        {
            coroutines.Remove(coroutine);
        }
    }

    // Calls the named method, private or not, on the enabled behaviours of these active objects.
    internal static void Send(IEnumerable<GameObject> targets, string method, Func<MonoBehaviour, bool> when, params object[] args)
    {
        foreach (MonoBehaviour behaviour in targets.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray())
        {
            if (behaviour && behaviour.enabled && behaviour.gameObject.activeSelf && when(behaviour))
            {
                behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
            }
        }
    }
}

public class Rigidbody2D : Component
{
    public float mass = 1;
    public float gravityScale = 1;
    public Vector2 velocity;
    internal Vector2 force;
    internal readonly HashSet<Collider2D> triggers = new HashSet<Collider2D>();

    public void AddForce(Vector2 added) => force = new Vector2(force.x + added.x, force.y + added.y);
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
}

// Its box is centred on the transform.
public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);
    internal float Left => transform.position.x - size.x / 2;
    internal float Right => transform.position.x + size.x / 2;
    internal float Bottom => transform.position.y - size.y / 2;
    internal float Top => transform.position.y + size.y / 2;

    internal bool Overlaps(BoxCollider2D other) => Left < other.Right && other.Left < Right && Bottom < other.Top && other.Bottom < Top;
}

public static class Physics2D
{
    public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
    {
        return Colliders().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0
            && Square(Math.Clamp(point.x, c.Left, c.Right) - point.x) + Square(Math.Clamp(point.y, c.Bottom, c.Top) - point.y) <= radius * radius);
    }

    static float Square(float value) => value * value;

    static BoxCollider2D[] Colliders() => Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToArray();

    // One step: gravity and forces change each body's velocity and it moves; a body falling into
    // a solid box lands on its top; trigger boxes that it starts or stops overlapping are told.
    internal static void Simulate()
    {
        float dt = Time.fixedDeltaTime;
        foreach (Rigidbody2D body in Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<Rigidbody2D>()).ToArray())
        {
            body.velocity = new Vector2(body.velocity.x + body.force.x * dt / body.mass,
                body.velocity.y + (body.force.y / body.mass - 9.81f * body.gravityScale) * dt);
            body.force = new Vector2();
            BoxCollider2D box = body.GetComponent<BoxCollider2D>();
            float bottom = box ? box.Bottom : 0;
            body.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0) * dt;
            if (!box)
            {
                continue;
            }
            foreach (BoxCollider2D other in Colliders().Where(c => c.gameObject != body.gameObject))
            {
                if (other.isTrigger)
                {
                    // Add and Remove are true only when the overlap starts or stops.
                    bool inside = box.Overlaps(other);
                    if (inside ? body.triggers.Add(other) : body.triggers.Remove(other))
                    {
                        Engine.Send(new[] { body.gameObject }, inside ? "OnTriggerEnter2D" : "OnTriggerExit2D", b => true, other);
                    }
                }
                else if (body.velocity.y <= 0 && bottom >= other.Top - 0.01f && box.Overlaps(other))
                {
                    body.transform.position += new Vector3(0, other.Top - box.Bottom, 0);
                    body.velocity = new Vector2(body.velocity.x, 0);
                }
            }
        }
    }
}
