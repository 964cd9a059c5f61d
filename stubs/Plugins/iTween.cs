// Replacement for the iTween plug-in (not available from a registry), written from its callers in src/.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Value tween added to its target object: each frame it sends the target the onupdate message
/// with the eased value (of the type of "from"), then the oncomplete message once, and removes itself.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>The eases that callers name.</summary>
    public enum EaseType { easeOutExpo }

    string tweenName, onUpdate, onComplete;
    Type type;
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

    /// <summary>Tweens from "from" to "to" (int, float, Vector2 or Vector3) over "time" after "delay" (0 if not given); a new tween replaces a running one of the same "name".</summary>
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
        tween.type = args["from"].GetType();
        tween.from = ToVector(args["from"]);
        tween.to = ToVector(args["to"]);
        tween.time = Convert.ToSingle(args["time"]);
        tween.delay = Convert.ToSingle(args["delay"]);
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
        Vector3 v = from + (to - from) * eased;
        SendMessage(onUpdate, type == typeof(Vector3) ? v : type == typeof(Vector2) ? new Vector2(v.x, v.y) : (object)v.x);
        if (t >= 1)
        {
            enabled = false;
            SendMessage(onComplete);
            Destroy(this);
        }
    }
}
