// Stand-in for Unity's engine (UnityEngine): the members that the scripts call, and the host's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    public string name;
    public static void Destroy(GameObject obj, float t = 0) => Engine.destroys.Add((obj, Time.time + t));
    /// <summary>
    /// Builds the clone by running the prefab's recipe and ignores rotation; Unity instead copies
    /// the original object with its components and field values.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var clone = original.recipe();
        clone.transform.position = position;
        return clone;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public bool enabled = true;
    internal bool started;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class MonoBehaviour : Component
{
    public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add((this, methodName, Time.time + time, repeatRate));
    public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.behaviour == this);
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public Transform transform;
    internal List<Component> components = new();
    internal Func<GameObject> recipe;
    bool active = true;
    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.objects.Add(this);
    }
    public bool activeInHierarchy => active && transform.parent?.gameObject.activeInHierarchy != false;
    /// <summary>
    /// Unlike Unity, switching active state here sends no OnEnable or OnDisable.
    /// </summary>
    public void SetActive(bool value) => active = value;
    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        Engine.Send(component, "Awake");
        Engine.Send(component, "OnEnable");
        return component;
    }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    /// <summary>
    /// A message no component handles is dropped silently, whereas Unity's default logs an error.
    /// </summary>
    public void SendMessage(string methodName, object value = null) => components.ToList().ForEach(c => Engine.Send(c, methodName, value));
    public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    /// <summary>
    /// An undefined tag gives an empty array here; Unity throws for it.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
}

public class Transform : Component
{
    public Vector3 localPosition, forward;
    public Transform parent;
    internal List<Transform> children = new();
    public Vector3 position
    {
        // World position is parent position plus local offset, ignoring parent rotation and scale,
        // which Unity applies.
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }
    /// <summary>
    /// Keeps the local offset and leaves the old parent's child list alone; Unity by default keeps
    /// the world position and detaches from the old parent.
    /// </summary>
    public void SetParent(Transform p) => (parent = p).children.Add(this);
    public Transform GetChild(int index) => children[index];
    public void RotateAround(Vector3 point, Vector3 axis, float angle)
    {
        var d = position - point;
        float c = MathF.Cos(angle * MathF.PI / 180), s = MathF.Sin(angle * MathF.PI / 180);
        position = point + new Vector3(d.x * c + d.z * s, d.y, d.z * c - d.x * s);
    }
    /// <summary>
    /// Forward is the raw difference vector, not the unit length Unity gives.
    /// </summary>
    public void LookAt(Vector3 worldPosition) => forward = worldPosition - position;
}

public struct Vector2(float x, float y) { public float x = x, y = y; }

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;
    public static Vector3 up => new(0, 1, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion { public static Quaternion identity => default; }

public struct LayerMask
{
    public int value;
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new() { value = value };
}

public class Camera : Component { public float fieldOfView = 60; }

public class Collider : Component
{
    public float radius = 0.5f;
    internal bool Overlaps(Vector3 center, float otherRadius) => Vector3.Distance(transform.position, center) < radius + otherRadius;
}

public class Rigidbody : Component { public bool detectCollisions = true; }

public class Animator : Component
{
    public string state;
    public Dictionary<string, (float length, string methodName)> clips = new();
    readonly Dictionary<int, bool> parameters = new();
    float clipEnd = float.MaxValue;
    public static int StringToHash(string name) => name.GetHashCode();
    public bool GetBool(int id) => parameters.GetValueOrDefault(id);
    public void SetBool(int id, bool value) => parameters[id] = value;
    public void SetTrigger(int id) => parameters[id] = true;
    public void Play(string stateName)
    {
        state = stateName;
        clipEnd = clips.TryGetValue(stateName, out var clip) ? Time.time + clip.length : float.MaxValue;
    }
    void Update()
    {
        if (Time.time < clipEnd) return;
        clipEnd = float.MaxValue;
        gameObject.SendMessage(clips[state].methodName);
    }
}

public static class Physics
{
    public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
        Engine.Colliders().Where(c => c.Overlaps(position, radius) && (layerMask & 1 << c.gameObject.layer) != 0).ToArray();
}

public static class Time { public static float time, deltaTime; }

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public enum CursorLockMode { None, Locked }

public static class Cursor { public static CursorLockMode lockState; }

public static class Application
{
    public static event Action quitting;
    public static void Quit() => quitting?.Invoke();
}

public static class Engine
{
    internal static List<GameObject> objects = new();
    internal static List<(MonoBehaviour behaviour, string methodName, float time, float rate)> invokes = new();
    internal static List<(GameObject obj, float time)> destroys = new();
    static HashSet<(Collider, Collider)> touching = new();

    public static void Frame()
    {
        Time.deltaTime = 1 / 30f;
        Time.time += Time.deltaTime;
        var live = Live();
        foreach (var c in live.Where(c => !c.started))
        {
            c.started = true;
            Send(c, "Start");
        }
        foreach (var c in live.Where(c => c.enabled)) Send(c, "Update");
        var colliders = Colliders();
        var now = colliders.SelectMany(a => colliders.Where(b => a != b && a.Overlaps(b.transform.position, b.radius)).Select(b => (a, b))).ToHashSet();
        foreach (var (a, b) in now) a.gameObject.SendMessage("OnTriggerStay", b);
        foreach (var (a, b) in touching.Except(now).Where(p => colliders.Contains(p.Item1) && colliders.Contains(p.Item2))) a.gameObject.SendMessage("OnTriggerExit", b);
        touching = now;
        foreach (var i in invokes.Where(i => Time.time >= i.time).ToList())
        {
            invokes[invokes.IndexOf(i)] = i with { time = i.time + i.rate };
            Send(i.behaviour, i.methodName);
        }
        foreach (var d in destroys.Where(d => Time.time >= d.time).ToList()) Kill(d.obj);
        if (SceneManager.pending != null) SceneManager.Load();
    }

    internal static List<Component> Live() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => c.enabled).ToList();
    internal static List<Collider> Colliders() => Live().OfType<Collider>().ToList();

    internal static void Kill(GameObject obj)
    {
        if (!objects.Remove(obj)) return;
        foreach (var c in obj.components.Where(c => c.enabled)) Send(c, "OnDisable");
        invokes.RemoveAll(i => i.behaviour.gameObject == obj);
        destroys.RemoveAll(d => d.obj == obj);
    }

    internal static void Send(Component target, string methodName, object value = null)
    {
        var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try
        {
            method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
        }
        catch (TargetInvocationException e)
        {
            Debug.Log(e.InnerException);
        }
    }
}
