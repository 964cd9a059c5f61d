// Replacement for the iTween plug-in (not available from a registry), written from its callers in src/.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Value tween added to its target object: each frame it calls the target's named onupdate method
/// with the eased value, then the oncomplete method once, and removes itself.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>The eases that callers name.</summary>
    public enum EaseType { easeOutExpo }

    string tweenName, onUpdate, onComplete;
    Vector3 from, to;
    float time, delay, elapsed;

    /// <summary>Builds the argument table from name/value pairs.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>Tweens from "from" to "to" (int, float, Vector2 or Vector3) over "time" after "delay"; a new tween replaces a running one of the same "name".</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        string name = args["name"] as string;
        if (name != null)
        {
            foreach (iTween running in target.GetComponents<iTween>())
            {
                if (running.tweenName == name)
                {
                    running.enabled = false;
                    Destroy(running);
                }
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.tweenName = name;
        tween.from = ToVector(args["from"]);
        tween.to = ToVector(args["to"]);
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        tween.onUpdate = args["onupdate"] as string;
        tween.onComplete = args["oncomplete"] as string;
    }

    static Vector3 ToVector(object value)
    {
        return value is Vector3 v3 ? v3 : value is Vector2 v2 ? new Vector3(v2.x, v2.y, 0) : new Vector3(Convert.ToSingle(value), 0, 0);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        float t = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1;
        float eased = t < 1 ? 1 - Mathf.Pow(2, -10 * t) : 1;
        Call(onUpdate, from + (to - from) * eased);
        if (t >= 1)
        {
            enabled = false;
            Call(onComplete, null);
            Destroy(this);
        }
    }

    /// <summary>Calls the named method on every behaviour of the target, the value converted to its parameter type.</summary>
    void Call(string method, Vector3? value)
    {
        if (method == null)
        {
            return;
        }
        foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
        {
            for (Type type = behaviour.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (info == null)
                {
                    continue;
                }
                Type p = value == null ? null : info.GetParameters()[0].ParameterType;
                Vector3 v = value ?? Vector3.zero;
                info.Invoke(behaviour, p == null ? null : new object[] { p == typeof(Vector3) ? v : p == typeof(Vector2) ? new Vector2(v.x, v.y) : (object)v.x });
                break;
            }
        }
    }
}
