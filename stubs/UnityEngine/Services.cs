// Stand-in for the Unity engine's services that the scripts call: random numbers, logging, saved
// preferences, sound, animation triggers and quitting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public static class Random
{
    private static readonly System.Random _random = new System.Random();

    public static int Range(int minInclusive, int maxExclusive)
    {
        return _random.Next(minInclusive, maxExclusive);
    }

    public static float Range(float minInclusive, float maxInclusive)
    {
        // Next(int.MaxValue) tops out at int.MaxValue - 1, so both ends can come up.
        return minInclusive + (maxInclusive - minInclusive) * (float)(_random.Next(int.MaxValue) / (double)(int.MaxValue - 1));
    }
}

public static class Debug
{
    public static void Log(object message)
    {
        Console.WriteLine(message);
    }

    public static void LogError(object message)
    {
        Console.WriteLine(message);
    }
}

public static class Application
{
    public static void Quit()
    {
        Engine.Running = false;
    }
}

/// <summary>
/// Keeps ints in a small text file, one "key=value" a line, at the path that the host opens.
/// </summary>
public static class PlayerPrefs
{
    private static string _path;
    private static Dictionary<string, int> _values = new Dictionary<string, int>();

    public static void Open(string path)
    {
        _path = path;
        _values = File.Exists(path)
            ? File.ReadLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();
    }

    public static int GetInt(string key)
    {
        return _values.TryGetValue(key, out int value) ? value : 0;
    }

    public static void SetInt(string key, int value)
    {
        _values[key] = value;
    }

    public static void Save()
    {
        File.WriteAllLines(_path, _values.Select(pair => pair.Key + "=" + pair.Value));
    }
}

public class AudioClip : Object
{
}

public class AudioSource : Component
{
    public AudioClip clip;

    public void Play()
    {
        Console.WriteLine("Sound: " + clip.name);
    }
}

/// <summary>
/// There is no animation art, so a trigger is only recorded.
/// </summary>
public class Animator : Component
{
    public string trigger;

    public void SetTrigger(string name)
    {
        trigger = name;
    }
}
