// Stand-in for the Unity engine's player loop: scenes, frames, messages and coroutines. The host
// registers its scenes with Start and runs the game one Frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public static class Engine
{
    public const float Step = 1f / 60;
    internal static (string name, Action build)[] scenes;
    internal static int pendingScene = -1;
    private static readonly List<GameObject> _objects = new List<GameObject>();
    private static readonly List<Routine> _routines = new List<Routine>();
    private static double _time;

    public static bool Running { get; internal set; }
    public static string Scene { get; private set; }
    public static IReadOnlyList<GameObject> Objects => _objects;

    private class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator steps;
        public double resumeAt;
    }

    /// <summary>
    /// Registers the scenes in build order and loads the first.
    /// </summary>
    public static void Start(params (string name, Action build)[] buildOrder)
    {
        scenes = buildOrder;
        Running = true;
        Load(0);
    }

    /// <summary>
    /// Runs one frame of 1/60 s with these keys pressed in it.
    /// </summary>
    public static void Frame(params KeyCode[] pressed)
    {
        Input.pressed = pressed;
        Time.deltaTime = Step * Time.timeScale;
        _time += Time.deltaTime;
        List<MonoBehaviour> behaviours = Live<MonoBehaviour>().ToList();
        foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
        {
            behaviour.started = true;
            behaviour.Send("Start");
        }
        foreach (MonoBehaviour behaviour in behaviours)
        {
            behaviour.Send("Update");
        }
        // Coroutines of an inactive object still advance here; Unity stops them when the object is
        // deactivated.
        foreach (Routine routine in _routines.Where(r => _time >= r.resumeAt).ToList())
        {
            Advance(routine);
        }
        // Physics and trigger messages come after Update and the coroutines here, while Unity
        // steps physics before Update.
        Physics.Step(Live<Collider>().ToList(), Live<Rigidbody>());
        Sweep();
        if (pendingScene >= 0)
        {
            Load(pendingScene);
        }
    }

    internal static void Add(GameObject obj)
    {
        _objects.Add(obj);
    }

    /// <summary>
    /// Keeps a host-built object out of the scene, to serve as a prefab.
    /// </summary>
    public static GameObject Prefab(GameObject obj)
    {
        _objects.Remove(obj);
        return obj;
    }

    internal static IEnumerable<T> Live<T>()
    {
        return _objects.Where(o => o.activeSelf && !o.destroyed).SelectMany(o => o.components.OfType<T>());
    }

    internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject clone = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
        foreach (Component component in original.components.Skip(1))
        {
            // Copied field by field, so a reference to another part of the prefab still points at
            // the prefab, where Unity repoints it to the copy.
            clone.Attach(component.Copy());
        }
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        // Awake is sent even to an inactive copy, unlike Unity, which waits until the object first
        // becomes active.
        Awake(clone);
        return clone;
    }

    private static void Awake(GameObject obj)
    {
        foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>())
        {
            behaviour.Send("Awake");
        }
    }

    private static void Load(int index)
    {
        pendingScene = -1;
        _objects.ForEach(o => o.destroyed = true);
        Sweep();
        Scene = scenes[index].name;
        scenes[index].build();
        _objects.ToList().ForEach(Awake);
    }

    // A destroyed object leaves at the end of the frame, and its coroutines end with it.
    private static void Sweep()
    {
        _objects.RemoveAll(o => o.destroyed);
        _routines.RemoveAll(r => r.owner.gameObject.destroyed);
    }

    internal static void Run(MonoBehaviour owner, IEnumerator steps)
    {
        Advance(new Routine { owner = owner, steps = steps });
    }

    internal static void Stop(MonoBehaviour owner)
    {
        _routines.RemoveAll(r => r.owner == owner);
    }

    private static void Advance(Routine routine)
    {
        _routines.Remove(routine);
        if (!routine.owner.gameObject.destroyed && routine.steps.MoveNext())
        {
            routine.resumeAt = _time + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0);
            _routines.Add(routine);
        }
    }
}

public static class Time
{
    public static float timeScale = 1;
    public static float deltaTime { get; internal set; }
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public static class Input
{
    internal static KeyCode[] pressed = new KeyCode[0];

    public static bool GetKeyDown(KeyCode key)
    {
        return Array.IndexOf(pressed, key) >= 0;
    }
}

public enum KeyCode
{
    A,
    D,
    Space,
    LeftShift,
    P
}
