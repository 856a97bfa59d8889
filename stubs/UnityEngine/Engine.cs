// A plain stand-in for the Unity engine: only what the game's scripts and the host use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

// The host's side: the scene's objects, the scenes' builders by name and one call a frame.
public static class Engine
{
    public static readonly List<GameObject> Objects = new();
    public static readonly Dictionary<string, Action> Scenes = new();
    public static bool Quit;
    internal static string sceneToLoad;
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly List<(MonoBehaviour owner, IEnumerator routine, double wakeAt)> routines = new();
    static double now, fixedNow;

    public static void Load(string scene)
    {
        sceneToLoad = null;
        Objects.Clear();
        routines.Clear();
        Physics2D.touching.Clear();
        Scenes[scene]();
    }

    public static void Step(float dt)
    {
        Time.time = (float)(now += dt);
        Time.deltaTime = dt;
        for (; fixedNow + 0.02 <= now + 1e-9; fixedNow += 0.02)
        {
            SendAll("FixedUpdate");
            Physics2D.Step(0.02f);
        }
        SendAll("Update");
        foreach (var r in routines.ToArray())
            if (now >= r.wakeAt || !Live(r.owner.gameObject))
            {
                routines.Remove(r);
                if (Live(r.owner.gameObject)) Run(r.owner, r.routine);
            }
        Input.down = null;
        if (sceneToLoad != null) Load(sceneToLoad);
    }

    internal static bool Live(GameObject o) => o.activeSelf && Objects.Contains(o);

    // Each behaviour starts before its first message.
    static void SendAll(string message)
    {
        foreach (var o in Objects.ToArray())
            foreach (var b in o.components.OfType<MonoBehaviour>().ToArray())
                if (Live(o))
                {
                    // Start is sent before a behaviour's first FixedUpdate or Update, but Awake
                    // and OnEnable are never sent, unlike Unity.
                    if (!b.started) b.Send("Start");
                    b.started = true;
                    b.Send(message);
                }
    }

    // Runs the coroutine to its next yield: null waits a frame, WaitForSeconds its seconds.
    internal static void Run(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add((owner, routine, now + (routine.Current is WaitForSeconds w ? w.seconds - 1e-6 : 1e-6)));
    }
}

public class Object
{
    public string name;

    // The copies' fields that pointed at the original or its components point at the copy's.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copies = original.components.Append<Object>(original).ToDictionary(o => o, o => (Object)o.MemberwiseClone());
        foreach (var copy in copies.Values)
            foreach (var f in copy.GetType().GetFields(Engine.Members))
                if (f.GetValue(copy) is Object o && copies.ContainsKey(o)) f.SetValue(copy, copies[o]);
        var result = (GameObject)copies[original];
        result.components = original.components.Select(c => (Component)copies[c]).ToList();
        result.transform.position = position;
        result.transform.eulerAngles = rotation.eulerAngles;
        Engine.Objects.Add(result);
        return result;
    }

    /// <summary>
    /// The object leaves Engine.Objects at once, unlike Unity, which destroys at the end of the
    /// frame. It is not nulled, so references still reach it.
    /// </summary>
    public static void Destroy(GameObject gameObject) => Engine.Objects.Remove(gameObject);
}

public class GameObject : Object
{
    public string tag;
    public int layer;
    public Transform transform;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.Objects.Add(this);
    }

    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf;
    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        components.Add(new T { gameObject = this });
        return (T)components[^1];
    }

    public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

    public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.Find(o => o.tag == tag && o.activeSelf);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool started;
    /// <summary>
    /// Returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine that StopCoroutine
    /// can take.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    internal void Send(string message, params object[] args) => GetType().GetMethod(message, Engine.Members)?.Invoke(this, args);
}

// No parents, so local values are the world's.
public class Transform : Component
{
    public Vector3 position, eulerAngles;
    public Vector3 localPosition { get => position; set => position = value; }
    public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }

    // Moves along its own axes, turned by its angles Z, then X, then Y.
    public void Translate(float x, float y, float z)
    {
        Turn(ref x, ref y, eulerAngles.z);
        Turn(ref y, ref z, eulerAngles.x);
        Turn(ref z, ref x, eulerAngles.y);
        position = position + new Vector3(x, y, z);
    }

    static void Turn(ref float a, ref float b, float degrees)
    {
        double r = degrees * Math.PI / 180;
        (a, b) = ((float)(a * Math.Cos(r) - b * Math.Sin(r)), (float)(a * Math.Sin(r) + b * Math.Cos(r)));
    }

    // Turns +Z toward the target: x the pitch, positive looking down, y the yaw; each in 0..360.
    public void LookAt(Transform target)
    {
        var d = target.position - position;
        eulerAngles = new Vector3(Degrees(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z))), Degrees(Math.Atan2(d.x, d.z)), 0);
    }

    static float Degrees(double radians) => (float)((radians * 180 / Math.PI + 360) % 360);
}

public class SerializeField : Attribute { }

public class WaitForSeconds
{
    public float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class Time { public static float time, deltaTime; }

/// <summary>
/// Writes to standard output, unlike Unity, which writes to its log.
/// </summary>
public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public enum KeyCode { Escape }

public static class Input
{
    public static KeyCode? down;
    public static bool GetKeyDown(KeyCode key) => down == key;
}

/// <summary>
/// Only sets a flag, which the host's loop reads after the frame ends.
/// </summary>
public static class Application { public static void Quit() => Engine.Quit = true; }

/// <summary>
/// Max is never returned, because NextDouble stays below 1. Unity's float Range can return max.
/// </summary>
public static class Random { public static float Range(float min, float max) => min + (float)System.Random.Shared.NextDouble() * (max - min); }

public static class Mathf { public static float Round(float f) => (float)Math.Round(f); }

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    public static Vector2 down => new(0, -1);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
}

// Keeps the Euler angles that it was made from.
public struct Quaternion
{
    public Vector3 eulerAngles;
    public static Quaternion Euler(float x, float y, float z) => new() { eulerAngles = new Vector3(x, y, z) };
}

public struct Bounds
{
    public Vector3 center, extents;
    public Vector3 min => center - extents;
    public Vector3 max => center + extents;
}

public struct LayerMask
{
    public int value;
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new() { value = value };
}

public static class Physics2D
{
    /// <summary>
    /// Gravity starts at zero here, unlike Unity's default of (0, -9.81).
    /// </summary>
    public static Vector2 gravity;
    internal static readonly HashSet<(Collider2D, Collider2D)> touching = new();

    /// <summary>
    /// Only circle colliders on live objects take part in queries and physics here.
    /// </summary>
    static List<CircleCollider2D> Circles() => Engine.Objects.Where(Engine.Live).Select(o => o.GetComponent<CircleCollider2D>()).Where(c => c != null).ToList();

    // The nearest circle on the mask's layers within the distance; 0 for one that the ray starts in.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        var hit = new RaycastHit2D();
        foreach (var c in Circles().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
        {
            var f = (Vector3)origin - c.transform.position;
            float b = f.x * direction.x + f.y * direction.y, inside = f.x * f.x + f.y * f.y - c.radius * c.radius;
            float along = inside <= 0 ? 0 : b > 0 || b * b < inside ? float.MaxValue : -b - (float)Math.Sqrt(b * b - inside);
            if (along <= distance) (distance, hit.collider) = (along, c);
        }
        return hit;
    }

    // Bodies fall and stop where they meet a solid circle; then triggers that begin to overlap are told.
    internal static void Step(float step)
    {
        var circles = Circles();
        foreach (var body in circles)
        {
            var rb = body.GetComponent<Rigidbody2D>();
            if (rb == null) continue;
            var t = body.transform;
            rb.velocity = (Vector3)rb.velocity + (Vector3)gravity * step;
            t.position = t.position + (Vector3)rb.velocity * step;
            foreach (var other in circles.Where(o => o != body && !o.isTrigger))
            {
                var d = t.position - other.transform.position;
                float touch = body.radius + other.radius;
                // A touching body is pushed out to the contact distance and loses all its
                // velocity, so it neither slides nor bounces as it could in Unity.
                if (d.magnitude < touch) (t.position, rb.velocity) = (other.transform.position + d * (touch / d.magnitude), new Vector2());
            }
        }
        foreach (var a in circles)
            foreach (var b in circles.SkipWhile(c => c != a).Skip(1))
                if (!a.isTrigger && !b.isTrigger || (a.transform.position - b.transform.position).magnitude >= a.radius + b.radius)
                    touching.Remove((a, b));
                else if (touching.Add((a, b)))
                {
                    Enter(a, b);
                    Enter(b, a);
                }
    }

    static void Enter(Collider2D to, Collider2D other)
    {
        foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToArray()) b.Send("OnTriggerEnter2D", other);
    }
}

public struct RaycastHit2D
{
    public Collider2D collider;
    public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
}

public class Rigidbody2D : Component { public Vector2 velocity; }

public class Collider2D : Component { public bool isTrigger; }

public class CircleCollider2D : Collider2D
{
    public float radius;
    public Bounds bounds => new() { center = transform.position, extents = new Vector3(radius, radius) };
}

public class Animator : Component { }

public class SpriteRenderer : Component { public bool flipX; }

// Plays for a second of game time, so the screen can show the puff.
public class ParticleSystem : Component
{
    float? playedAt;
    public void Play() => playedAt = Time.time;
    public bool isPlaying => Time.time < playedAt + 1;
}
