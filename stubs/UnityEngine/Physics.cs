// Stand-in for the Unity engine's physics, plainly: axis-aligned box colliders, falling bodies that
// rest on solid boxes, trigger messages and ray casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Collider : Component
{
    public Vector3 size = new Vector3(1, 1, 1);
    public bool isTrigger;

    internal Vector3 min => transform.position - size * .5f;
    internal Vector3 max => transform.position + size * .5f;

    internal bool Overlaps(Collider other)
    {
        return Enumerable.Range(0, 3).All(axis => min[axis] < other.max[axis] && other.min[axis] < max[axis]);
    }
}

public class Rigidbody : Component
{
    public Vector3 velocity;

    public void AddForce(Vector3 force, ForceMode mode)
    {
        // Mass 1: an impulse is a change of velocity.
        velocity += force;
    }
}

public enum ForceMode
{
    Impulse
}

public static class Physics
{
    private const float Gravity = -9.81f;
    private static readonly HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

    public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
    {
        Vector3 unit = direction * (1 / direction.magnitude);
        return Engine.Live<Collider>().Any(box => Hit(box, origin, unit, maxDistance));
    }

    // Slab test: a box that holds the origin is entered behind it, so it is not hit.
    private static bool Hit(Collider box, Vector3 origin, Vector3 direction, float maxDistance)
    {
        float enter = float.NegativeInfinity;
        float exit = float.PositiveInfinity;
        for (int axis = 0; axis < 3; axis++)
        {
            float a = (box.min[axis] - origin[axis]) / direction[axis];
            float b = (box.max[axis] - origin[axis]) / direction[axis];
            enter = Math.Max(enter, Math.Min(a, b));
            exit = Math.Min(exit, Math.Max(a, b));
        }
        return enter >= 0 && enter <= exit && enter <= maxDistance;
    }

    internal static void Step(List<Collider> colliders, IEnumerable<Rigidbody> bodies)
    {
        foreach (Rigidbody body in bodies)
        {
            body.velocity.y += Gravity * Time.deltaTime;
            body.transform.position += body.velocity * Time.deltaTime;
            Collider own = body.GetComponent<Collider>();
            Collider floor = own == null ? null : colliders.FirstOrDefault(c => c != own && !c.isTrigger && own.Overlaps(c));
            // Only a landing is resolved: a solid box met while rising or from the side is passed
            // through, where Unity would push the body out.
            if (floor != null && body.velocity.y <= 0)
            {
                body.transform.position.y = floor.max.y + own.size.y / 2;
                body.velocity.y = 0;
            }
        }

        _touching.RemoveWhere(pair => pair.Item1.gameObject.destroyed || pair.Item2.gameObject.destroyed);
        for (int i = 0; i < colliders.Count; i++)
        {
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider a = colliders[i];
                Collider b = colliders[j];
                if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject)
                {
                    continue;
                }
                if (!a.Overlaps(b))
                {
                    _touching.Remove((a, b));
                }
                else if (_touching.Add((a, b)))
                {
                    // Triggers fire here with no Rigidbody on either object; Unity needs one on at
                    // least one of the two.
                    TriggerEnter(a.gameObject, b);
                    TriggerEnter(b.gameObject, a);
                }
            }
        }
    }

    private static void TriggerEnter(GameObject obj, Collider other)
    {
        foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToList())
        {
            behaviour.Send("OnTriggerEnter", other);
        }
    }
}
