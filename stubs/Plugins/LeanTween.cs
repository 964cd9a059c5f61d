// Replacement for the LeanTween plug-in (not available from a registry), written from its callers in src/.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts tweens of scale, canvas alpha and rect size; a hidden runner object moves them each frame.
/// </summary>
public static class LeanTween
{
    static int lastId;
    static LeanTweenRunner runner;

    /// <summary>Scales the object's transform from its current local scale to the given one.</summary>
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, gameObject.transform.localScale, to, time, v => gameObject.transform.localScale = v);
    }

    /// <summary>Fades the canvas group's alpha from its current value to the given one.</summary>
    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        return Add(canvasGroup, new Vector3(canvasGroup.alpha, 0, 0), new Vector3(to, 0, 0), time, v => canvasGroup.alpha = v.x);
    }

    /// <summary>Changes the rect's sizeDelta from its current value to the given one.</summary>
    public static LTDescr size(RectTransform rectTransform, Vector2 to, float time)
    {
        Vector2 from = rectTransform.sizeDelta;
        return Add(rectTransform, new Vector3(from.x, from.y, 0), new Vector3(to.x, to.y, 0), time, v => rectTransform.sizeDelta = new Vector2(v.x, v.y));
    }

    /// <summary>Stops the tween with this id without completing it.</summary>
    public static void cancel(int id)
    {
        if (runner != null)
        {
            runner.tweens.RemoveAll(t => t.id == id);
        }
    }

    /// <summary>Stops every tween of the object without completing them.</summary>
    public static void cancel(GameObject gameObject)
    {
        if (runner != null)
        {
            runner.tweens.RemoveAll(t => t.target == gameObject);
        }
    }

    static LTDescr Add(UnityEngine.Object target, Vector3 from, Vector3 to, float time, Action<Vector3> set)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTweenRunner>();
        }
        LTDescr tween = new LTDescr { id = ++lastId, target = target, from = from, to = to, time = time, set = set };
        runner.tweens.Add(tween);
        return tween;
    }
}

/// <summary>
/// One running tween: its id, ease, completion and whether it destroys its object when done.
/// </summary>
public class LTDescr
{
    public int id;
    public bool destroyOnComplete;
    internal UnityEngine.Object target;
    internal Vector3 from, to;
    internal float time, elapsed;
    internal Action<Vector3> set;
    internal Action onComplete;
    internal Func<float, float> ease = t => t;
    const float s = 1.70158f, s2 = s * 1.525f;

    public LTDescr setEaseOutBack() { ease = t => 1 + (s + 1) * (t - 1) * (t - 1) * (t - 1) + s * (t - 1) * (t - 1); return this; }

    public LTDescr setEaseInBack() { ease = t => t * t * ((s + 1) * t - s); return this; }

    public LTDescr setEaseInOutBack() { ease = t => t < 0.5f ? 2 * t * t * ((s2 + 1) * 2 * t - s2) : ((2 * t - 2) * (2 * t - 2) * ((s2 + 1) * (2 * t - 2) + s2) + 2) / 2; return this; }

    public LTDescr setEaseInOutQuart() { ease = t => t < 0.5f ? 8 * t * t * t * t : 1 - 8 * (t - 1) * (t - 1) * (t - 1) * (t - 1); return this; }

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    /// <summary>Advances by dt; true once the tween has finished (or its object is gone).</summary>
    internal bool Step(float dt)
    {
        if (target == null)
        {
            return true;
        }
        elapsed += dt;
        float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
        set(t < 1 ? from + (to - from) * ease(t) : to);
        if (t < 1)
        {
            return false;
        }
        onComplete?.Invoke();
        if (destroyOnComplete && target != null)
        {
            UnityEngine.Object.Destroy(target is Component c ? c.gameObject : target);
        }
        return true;
    }
}

/// <summary>
/// Hidden runner that steps LeanTween's tweens each frame; destroyed, with its tweens, by a reset.
/// </summary>
internal class LeanTweenRunner : MonoBehaviour
{
    internal readonly List<LTDescr> tweens = new List<LTDescr>();

    void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tweens.Contains(tween) && tween.Step(Time.deltaTime))
            {
                tweens.Remove(tween);
            }
        }
    }
}
