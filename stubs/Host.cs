// Stand-in for the engine's own loop (UnityEngine): the scene, prefabs, the frame, coroutines and
// timed destroys, driven by the host (example/, tests/).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine;

public static class Host
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    internal static readonly List<GameObject> scene = new List<GameObject>();
    internal static readonly List<(GameObject obj, float time)> destroys = new List<(GameObject, float)>();
    static readonly List<Routine> routines = new List<Routine>();
    static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
    public static bool quit;

    internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public float wake; }

    // An asset: kept out of the scene, so neither updated, found nor hit; Instantiate copies it in.
    public static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name) { inScene = false };
        scene.Remove(prefab);
        return prefab;
    }

    // Sets a serialized field, private or not, as the engine's deserialisation would.
    public static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); ; t = t.BaseType)
            if (t.GetField(field, Fields) is FieldInfo f) { f.SetValue(target, value); return; }
    }

    // Ends every object, routine and input, and turns the clock back, for a fresh start.
    public static void Reset()
    {
        scene.ToList().ForEach(Kill);
        destroys.Clear();
        routines.Clear();
        touching.Clear();
        Input.ReleaseAll();
        Time.frameCount = 0;
        quit = false;
    }

    public static void Frame()
    {
        foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started))
        {
            b.started = true;
            b.Send("Start");
        }
        foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.started)) b.Send("Update");
        routines.RemoveAll(r => !r.owner);
        foreach (Routine r in routines.Where(r => r.wake <= Time.time + 0.0001f).ToList())
        {
            routines.Remove(r);
            Run(r);
        }
        foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) body.Move();
        foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>()) agent.Move();

        Collider[] colliders = Object.FindObjectsOfType<Collider>();
        var now = new HashSet<(Collider, Collider)>(
            from a in colliders from b in colliders
            where a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && Physics.Overlap(a, b.min, b.max)
            select (a, b));
        foreach ((Collider a, Collider b) in now.Where(pair => !touching.Contains(pair)))
            foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>()) m.Send("OnTriggerEnter", b);
        touching = now;

        foreach (var due in destroys.Where(d => d.time <= Time.time).ToList())
        {
            destroys.Remove(due);
            Kill(due.obj);
        }
        Time.frameCount++;
    }

    internal static void Run(Routine r)
    {
        try
        {
            if (!r.steps.MoveNext()) return;
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            return;
        }
        r.wake = Time.time + (r.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
        routines.Add(r);
    }

    internal static void Kill(GameObject obj)
    {
        obj.destroyed = true;
        scene.Remove(obj);
        obj.transform.children.ForEach(child => Kill(child.gameObject));
    }

    internal static GameObject Awake(GameObject obj)
    {
        obj.components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send("Awake"));
        obj.transform.children.ForEach(child => Awake(child.gameObject));
        return obj;
    }

    // Copies the object and its children into the scene; references within the copied tree point
    // at the copies.
    internal static GameObject Copy(GameObject original, Transform parent)
    {
        var copies = new Dictionary<Object, Object>();
        GameObject copy = CopyTree(original, parent, copies);
        foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields).Where(f => !f.IsInitOnly))
                {
                    object value = f.GetValue(pair.Key);
                    f.SetValue(pair.Value, value is Object o && copies.TryGetValue(o, out Object c) ? c : value);
                }
        return copy;
    }

    static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> copies)
    {
        GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
        copy.SetActive(original.activeSelf);
        copy.transform.parent = parent;
        copy.transform.localPosition = original.transform.localPosition;
        copy.transform.localRotation = original.transform.localRotation;
        copies[original] = copy;
        copies[original.transform] = copy.transform;
        foreach (Component c in original.components.Skip(1)) copies[c] = copy.Attach(c.GetType());
        foreach (Transform child in original.transform.children.ToList()) CopyTree(child.gameObject, copy.transform, copies);
        return copy;
    }
}
