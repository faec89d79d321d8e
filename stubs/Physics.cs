// Stand-in for the engine's physics (UnityEngine): colliders are axis-aligned boxes around their
// transforms; bodies fall onto solid boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public struct LayerMask
{
    public int value;
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public class Collider : Component
{
    public Vector3 size = Vector3.one;
    public bool isTrigger;
    internal Vector3 min => transform.position - size * 0.5f;
    internal Vector3 max => transform.position + size * 0.5f;
}

public static class Physics
{
    static IEnumerable<Collider> OnLayers(int layerMask) =>
        Object.FindObjectsOfType<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0);

    internal static bool Overlap(Collider c, Vector3 min, Vector3 max) =>
        c.min.x <= max.x && min.x <= c.max.x && c.min.y <= max.y && min.y <= c.max.y && c.min.z <= max.z && min.z <= c.max.z;

    public static bool CheckSphere(Vector3 position, float radius, int layerMask) => OverlapSphere(position, radius, layerMask).Length > 0;

    public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
        OnLayers(layerMask).Where(c =>
        {
            Vector3 lo = c.min, hi = c.max;
            Vector3 nearest = new Vector3(Math.Clamp(position.x, lo.x, hi.x), Math.Clamp(position.y, lo.y, hi.y), Math.Clamp(position.z, lo.z, hi.z));
            return Vector3.Distance(nearest, position) <= radius;
        }).ToArray();

    // The box is taken as axis-aligned; orientation is not used.
    public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask) =>
        OnLayers(layerMask).Where(c => Overlap(c, center - halfExtents, center + halfExtents)).ToArray();
}

public class Rigidbody : Component
{
    public Vector3 velocity;

    internal void Move()
    {
        velocity.y -= 9.81f * Time.deltaTime;
        Collider own = GetComponent<Collider>();
        float bottom = own ? own.min.y : 0;
        transform.position += velocity * Time.deltaTime;
        if (!own) return;
        foreach (Collider c in Object.FindObjectsOfType<Collider>())
            if (c != own && !c.isTrigger && velocity.y <= 0 && bottom >= c.max.y - 0.001f && Physics.Overlap(own, c.min, c.max))
            {
                transform.position += Vector3.up * (c.max.y - own.min.y);
                velocity.y = 0;
            }
    }
}
