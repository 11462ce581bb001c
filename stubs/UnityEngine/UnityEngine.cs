// Stand-in for the Unity engine, which is not rebuilt: what the scripts in src/ call and what the start
// in host/ needs to drive them. It draws nothing; its physics is a point query.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    public string name;

    // On the active objects of the scene, in the order of its tree.
    public static T[] FindObjectsOfType<T>() => SceneManager.roots.Where(r => r.activeSelf).SelectMany(r => r.GetComponentsInChildren<T>()).ToArray();

    // A field that points into the copied tree points at the copy; arrays and lists are new.
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
    {
        var copies = new Dictionary<Object, Object>();
        Clone(original as GameObject, copies);
        foreach (Object copy in copies.Values)
            for (Type type = copy.GetType(); type != typeof(object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(copy, Remap(field.GetValue(copy), copies));
        var root = (GameObject)copies[original];
        root.transform.SetParent(parent);
        root.transform.SetPositionAndRotation(position, rotation);
        // Start runs at once here, while Unity defers Start until just before the copy's first
        // Update.
        MonoBehaviour.Wake(root.GetComponentsInChildren<MonoBehaviour>());
        return (T)(Object)root;
    }

    static void Clone(GameObject original, Dictionary<Object, Object> copies)
    {
        foreach (Object o in original.components.Prepend<Object>(original))
            copies[o] = (Object)o.MemberwiseClone();
        foreach (Transform child in original.transform.children)
            Clone(child.gameObject, copies);
    }

    static object Remap(object value, Dictionary<Object, Object> copies)
    {
        if (value is Object o)
            return copies.GetValueOrDefault(o, o);
        if (value is not IList list)
            return value;
        IList copy = value is Array array ? (IList)array.Clone() : (IList)Activator.CreateInstance(value.GetType(), list);
        for (int i = 0; i < copy.Count; i++)
            copy[i] = Remap(copy[i], copies);
        return copy;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform;
    internal List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
    }

    public GameObject gameObject => this;
    public bool activeSelf { get; private set; } = true;
    /// <summary>
    /// Only sets a flag here, while Unity also calls OnEnable or OnDisable on the object's scripts.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string tag) => this.tag == tag;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

    // The object and its active children, depth first.
    public T[] GetComponentsInChildren<T>() => components.OfType<T>().Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public bool CompareTag(string tag) => gameObject.CompareTag(tag);
}

public class Transform : Component
{
    public Transform parent;
    public List<Transform> children = new List<Transform>();
    public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
    /// <summary>
    /// Rotation is not applied here, unlike Unity's Transform.
    /// </summary>
    public Vector3 position => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
    public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

    public void SetParent(Transform parent)
    {
        this.parent = parent;
        // The old parent keeps this child in its list, and a null parent throws. Unity removes the
        // child from its old parent and accepts null as a move to the root.
        parent.children.Add(this);
    }

    public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
    {
        // The rotation argument is ignored here, unlike in Unity.
        Vector3 offset = position - parent.position, scale = parent.lossyScale;
        localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
    }
}

public class MonoBehaviour : Component
{
    internal static List<(MonoBehaviour target, string method, float time, float repeatRate)> invocations = new();
    static float clock;

    public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
    public void InvokeRepeating(string methodName, float time, float repeatRate) => invocations.Add((this, methodName, clock + time, repeatRate));
    internal void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

    // Awake on each, then Start on each, before their first Update.
    internal static void Wake(MonoBehaviour[] behaviours)
    {
        foreach (MonoBehaviour behaviour in behaviours)
            behaviour.Call("Awake");
        foreach (MonoBehaviour behaviour in behaviours)
            behaviour.Call("Start");
    }

    internal static void RunInvocations()
    {
        clock += Time.deltaTime;
        foreach (var due in invocations.Where(i => i.time <= clock).ToArray())
        {
            invocations.Remove(due);
            if (due.repeatRate > 0)
                invocations.Add(due with { time = due.time + due.repeatRate });
            due.target.Call(due.method);
        }
    }
}

public class ScriptableObject : Object { }

// Blank placeholder art: a name alone.
public class Sprite : Object { }

public class SpriteRenderer : Component
{
    public Sprite sprite;
}

public class Canvas : Component
{
    public int sortingOrder;
}

public class BoxCollider2D : Component
{
    public Vector2 size;

    public bool OverlapPoint(Vector2 point)
    {
        Vector3 centre = transform.position, scale = transform.lossyScale;
        return Math.Abs(point.x - centre.x) <= size.x * scale.x / 2 && Math.Abs(point.y - centre.y) <= size.y * scale.y / 2;
    }
}

public struct RaycastHit2D
{
    public BoxCollider2D collider;
}

public static class Physics2D
{
    // A point query, as the zero direction that the game gives makes it.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => new RaycastHit2D { collider = Object.FindObjectsOfType<BoxCollider2D>().FirstOrDefault(c => c.OverlapPoint(origin)) };
}

// Orthographic: orthographicSize world units from the middle of the screen to its top.
public class Camera : Component
{
    /// <summary>
    /// The pixel size is fixed here, where Unity reads it from the screen.
    /// </summary>
    public float orthographicSize = 5, pixelWidth = 1200, pixelHeight = 200;

    public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(p.x - pixelWidth / 2, p.y - pixelHeight / 2, 0) * (2 * orthographicSize / pixelHeight);
    public Vector3 WorldToScreenPoint(Vector3 p) => (p - transform.position) * (pixelHeight / 2 / orthographicSize) + new Vector3(pixelWidth / 2, pixelHeight / 2, 0);
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    public static Vector2 zero => new Vector2(0, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
}

public struct Quaternion
{
    public static Quaternion identity => new Quaternion();
}

public static class Mathf
{
    public const float Infinity = float.PositiveInfinity;
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public static class Debug
{
    /// <summary>
    /// Writes to standard output, where Unity writes to its log, so the message appears ahead of
    /// the next printed screen.
    /// </summary>
    public static void Log(object message) => Console.WriteLine(message);
}

// A fixed frame clock of 64 frames a second.
public static class Time
{
    /// <summary>
    /// A fixed value here, where Unity measures each frame.
    /// </summary>
    public static float deltaTime = 1f / 64;
}

// The start sets the mouse and the key for a frame.
public static class Input
{
    public static Vector3 mousePosition;
    public static bool mouseButtonDown;
    public static KeyCode keyDown;

    public static bool GetKeyDown(KeyCode key) => key == keyDown;
    public static bool GetMouseButtonDown(int button) => button == 0 && mouseButtonDown;
}

// The keys that the scripts read.
public enum KeyCode { None, O }

// Each key is kept in a file of its name in the working folder.
public static class PlayerPrefs
{
    public static bool HasKey(string key) => File.Exists(key);
    public static int GetInt(string key) => HasKey(key) ? int.Parse(File.ReadAllText(key)) : 0;
    public static void SetInt(string key, int value) => File.WriteAllText(key, value.ToString());
}

public static class Application
{
    public static string version;

    public static void Quit() => Environment.Exit(0);
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public class CreateAssetMenuAttribute : Attribute
{
    public string fileName, menuName;
    public int order;
}
