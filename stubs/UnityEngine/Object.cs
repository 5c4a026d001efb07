// Stand-in for the Unity engine: objects, their components and the scripts' base class.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// There is no == overload here, so a destroyed object never equals null, unlike Unity's Object.
/// </summary>
public class Object
{
    /// <summary>
    /// A plain field: a component's name is its own here, while in Unity it is its GameObject's
    /// name.
    /// </summary>
    public string name;

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        return Engine.Clone(original, position, rotation);
    }

    public static void Destroy(GameObject obj)
    {
        obj.destroyed = true;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public bool activeSelf = true;
    internal bool destroyed;
    internal readonly List<Component> components = new List<Component>();

    /// <summary>
    /// A new object joins the current scene, as in Unity.
    /// </summary>
    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.Add(this);
    }

    public Transform transform => (Transform)components[0];

    public T AddComponent<T>() where T : Component, new()
    {
        return (T)Attach(new T());
    }

    internal Component Attach(Component component)
    {
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>()
    {
        return components.OfType<T>().FirstOrDefault();
    }

    /// <summary>
    /// No OnEnable or OnDisable is sent, unlike Unity.
    /// </summary>
    public void SetActive(bool value)
    {
        activeSelf = value;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>()
    {
        return gameObject.GetComponent<T>();
    }

    internal Component Copy()
    {
        return (Component)MemberwiseClone();
    }
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine)
    {
        Engine.Run(this, routine);
    }

    public void StopAllCoroutines()
    {
        Engine.Stop(this);
    }

    // Unity finds the scripts' messages (Awake, Start, Update, OnTriggerEnter) by name, private or not.
    internal void Send(string message, params object[] args)
    {
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;

    public void Translate(Vector3 translation, Space relativeTo = Space.Self)
    {
        position += relativeTo == Space.World ? translation : rotation * translation;
    }

    public void Rotate(Vector3 eulers, Space relativeTo)
    {
        Quaternion turn = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        rotation = relativeTo == Space.World ? turn * rotation : rotation * turn;
    }

    public Vector3 TransformDirection(Vector3 direction)
    {
        return rotation * direction;
    }
}

public enum Space
{
    World,
    Self
}

[System.AttributeUsage(System.AttributeTargets.Field)]
public class SerializeField : System.Attribute
{
}
