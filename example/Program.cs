/*
 * Builds the scenes named in code, then plays the device and the user from typed commands. Main
 * registers the scene builders, sets the platform and screen from the arguments, loads the first
 * scene, and then passes each console line to Run. Run turns numbers into frames of touches, AR
 * anchors, camera poses and button presses. Drag and Pinch advance the engine one Dt per frame.
 * Press and Show locate their targets through Find. The images set lasts for the whole run, so a
 * poster that was already seen is reported as moved rather than found again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityARInterface;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR.iOS;

/// <summary>
/// The start: builds the scenes the code names, runs the frame loop and turns typed commands into
/// what the device and the user would do.
/// </summary>
public static class Program
{
    /// <summary>
    /// Fixed frame step for every simulated frame: a one-second hold is 30 frames.
    /// </summary>
    const float Dt = 1f / 30f;
    /// <summary>
    /// Image names that have already been raised. The first "image" for a name raises Added and
    /// every later one raises Updated. The set is never cleared.
    /// </summary>
    static readonly HashSet<string> images = new HashSet<string>();

    /// <summary>Names the user layers and registers the scene builders.</summary>
    public static void RegisterScenes()
    {
        // Layers 8 and 9 are the layers that WelcomeScene.MeshBox puts its two collider objects
        // on.
        EngineHost.SetUserLayer(8, "PlaneCollider");
        EngineHost.SetUserLayer(9, "MainObjectCollider");
        EngineHost.RegisterScene("Welcome", WelcomeScene.Build);
        EngineHost.RegisterScene("MainPosterScene", PosterScene.Build);
        EngineHost.RegisterScene("Parts", PartsScene.Build);
    }

    public static void Main(string[] args)
    {
        RegisterScenes();
        EngineHost.SetPlatform(Enum.Parse<RuntimePlatform>(args.Length > 1 ? args[1] : "IPhonePlayer"));
        // Every argument after the second is split at 'x', so "1125x2436" gives [1125, 2436]. With
        // fewer than two numbers the default size is used, and with more only the first two count.
        var size = args.Skip(2).SelectMany(a => a.Split('x')).Select(int.Parse).ToArray();
        EngineHost.SetScreen(size.Length > 1 ? size[0] : 1125, size.Length > 1 ? size[1] : 2436);
        EngineHost.LoadScene(args.Length > 0 ? args[0] : "Welcome");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so runs of spaces make no empty words and a blank line is
            // skipped.
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
            {
                continue;
            }
            if (w[0] == "quit")
            {
                break;
            }
            try
            {
                Run(w);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("error: bad command: " + line);
            }
            catch (Exception e)
            {
                // As in the engine, an exception from a handler is printed and the app goes on.
                Console.WriteLine(e);
            }
        }
        EngineHost.Quit();
    }

    public static void Run(string[] w)
    {
        // N(i) reads the i-th number after the command word. Invariant culture makes "0.5" parse
        // the same on every system locale.
        float N(int i) => float.Parse(w[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture);
        switch (w[0])
        {
            case "wait":
                EngineHost.Run(N(0), Dt);
                break;
            case "tap":
                // A tap is a drag from a point to itself lasting one frame: two pressed steps and
                // then a release.
                Drag(N(0), N(1), N(0), N(1), Dt);
                break;
            case "hold":
                Drag(N(0), N(1), N(0), N(1), N(2));
                break;
            case "drag":
                Drag(N(0), N(1), N(2), N(3), N(4));
                break;
            case "pinch":
                Pinch(new Vector2(N(0), N(1)), N(2), N(3), N(4), N(5));
                break;
            case "key":
                EngineHost.PressKey(Enum.Parse<KeyCode>(w[1]));
                EngineHost.Step(Dt);
                break;
            case "press":
                Press(string.Join(" ", w.Skip(1)));
                break;
            case "camera":
                var cam = Camera.main.transform;
                cam.position = new Vector3(N(0), N(1), N(2));
                // Arguments are x y z yaw pitch: N(3) turns around y and N(4) around x, with no
                // roll.
                cam.rotation = Quaternion.Euler(N(4), N(3), 0f);
                break;
            case "surface":
                var at = new Vector3(N(0), N(1), N(2));
                // The plane id and the anchor id come from the same position string, so both
                // layers see one surface, and a second "surface" at the same point reuses its id.
                ARInterface.AddPlane(new BoundedPlane { id = "plane" + at, center = at, extents = new Vector2(1f, 1f) });
                UnityARSessionNativeInterface.RaiseAnchorAdded(new ARPlaneAnchor { identifier = "plane" + at, transform = Matrix4x4.TRS(at, Quaternion.identity, Vector3.one), alignment = ARPlaneAnchorAlignment.ARPlaneAnchorAlignmentHorizontal });
                break;
            case "image":
                // The words are name x y z. The name is both the anchor id and the reference image
                // name.
                var anchor = new ARImageAnchor { identifier = w[1], referenceImageName = w[1], transform = Matrix4x4.TRS(new Vector3(N(1), N(2), N(3)), Quaternion.identity, Vector3.one) };
                if (images.Add(w[1]))
                {
                    UnityARSessionNativeInterface.RaiseImageAnchorAdded(anchor);
                }
                else
                {
                    UnityARSessionNativeInterface.RaiseImageAnchorUpdated(anchor);
                }
                break;
            case "show":
                Show(string.Join(" ", w.Skip(1)));
                break;
            case "send":
                // As an animation event or a native plug-in calls a script.
                Find(w[1])?.SendMessage(w[2], w.Length > 3 ? w[3] : null);
                break;
            case "permission":
                // The plug-in's answer must be set before the two calls that read it.
                iOSCameraPermissionPlugin.authorizationStatus = w[1];
                iOSCameraPermission.VerifyPermission(w[2], w[3]);
                iOSCameraPermission.CheckAuthorizationStatus(w[2], w[3]);
                break;
            default:
                Console.WriteLine("error: unknown command: " + w[0]);
                break;
        }
    }

    /// <summary>One finger (the mouse, and Input's first touch) from one point to another.</summary>
    static void Drag(float x1, float y1, float x2, float y2, float seconds)
    {
        // At least one frame. The loop runs frames + 1 times so both end points are pressed: a 0.5
        // s drag gives 15 frames, 16 pressed steps and then a release step.
        int frames = Math.Max(1, (int)Math.Round(seconds / Dt));
        var p = Vector2.zero;
        for (int i = 0; i <= frames; i++)
        {
            p = Vector2.Lerp(new Vector2(x1, y1), new Vector2(x2, y2), (float)i / frames);
            EngineHost.SetMouse(p, true);
            EngineHost.Step(Dt);
        }
        // The release happens at the last point, one frame after the final move.
        EngineHost.SetMouse(p, false);
        EngineHost.Step(Dt);
    }

    /// <summary>Two touches around a centre, their distance going from one value to another while turning.</summary>
    static void Pinch(Vector2 c, float from, float to, float degrees, float seconds)
    {
        int frames = Math.Max(1, (int)Math.Round(seconds / Dt));
        Vector2[] last = null;
        // Runs frames + 2 steps: Began at i = 0, Moved up to i = frames, and Ended at frames + 1,
        // where t is clamped to 1 so the touches stay at their final places.
        for (int i = 0; i <= frames + 1; i++)
        {
            float t = Math.Min(1f, (float)i / frames);
            // d is half the finger distance. Going from 100 to 200, at t = 0.5 d is 75, so the
            // fingers are 150 apart on opposite sides of c, turned by degrees * t.
            float a = degrees * t * Mathf.Deg2Rad, d = (from + (to - from) * t) / 2f;
            var off = new Vector2(Mathf.Cos(a) * d, Mathf.Sin(a) * d);
            var p = new[] { c - off, c + off };
            var phase = i == 0 ? TouchPhase.Began : i > frames ? TouchPhase.Ended : TouchPhase.Moved;
            // The delta is the movement since the last step, and zero on the first.
            EngineHost.SetTouches(Enumerable.Range(0, 2).Select(k => new Touch { fingerId = k, position = p[k], deltaPosition = last == null ? Vector2.zero : p[k] - last[k], phase = phase }).ToArray());
            EngineHost.Step(Dt);
            last = p;
        }
        // One step with no touches, so the engine sees both fingers lifted.
        EngineHost.SetTouches();
        EngineHost.Step(Dt);
    }

    static void Press(string path)
    {
        var go = Find(path);
        if (go == null)
        {
            return;
        }
        // Panels built hidden (CanvasGroup not interactable) count as not shown, so a press on a
        // faded panel fails just as a tap would.
        if (!go.activeInHierarchy || Blocked(go.transform))
        {
            Console.WriteLine("error: " + path + " is not shown");
        }
        else if (go.GetComponent<Button>() != null)
        {
            go.GetComponent<Button>().onClick.Invoke();
        }
        else if (go.GetComponent<Toggle>() != null)
        {
            go.GetComponent<Toggle>().isOn = !go.GetComponent<Toggle>().isOn;
        }
        else
        {
            Console.WriteLine("error: no button or toggle at " + path);
        }
    }

    /// <summary>Whether a CanvasGroup on the object or above it stops clicks, as in the engine.</summary>
    static bool Blocked(Transform t)
    {
        var group = t.GetComponent<CanvasGroup>();
        // Walks from the object up to its root. The first CanvasGroup on the way that is not
        // interactable or does not block raycasts makes the result true.
        return group != null && (!group.interactable || !group.blocksRaycasts) || t.parent != null && Blocked(t.parent);
    }

    static void Show(string path)
    {
        var go = Find(path);
        if (go == null)
        {
            return;
        }
        var t = go.transform;
        // The text comes from a UI Text, otherwise from a TextMesh, otherwise there is none.
        string text = go.GetComponent<Text>() != null ? go.GetComponent<Text>().text : go.GetComponent<TextMesh>() != null ? go.GetComponent<TextMesh>().text : null;
        var material = go.GetComponent<Renderer>()?.materials.FirstOrDefault();
        // "inactive (parent)" means the object itself is on but an ancestor is off.
        Console.WriteLine(path + ": " + (go.activeInHierarchy ? "active" : go.activeSelf ? "inactive (parent)" : "inactive")
            + (text != null ? " text=\"" + text + "\"" : "") + " position=" + t.position + " rotation=" + t.eulerAngles + " scale=" + t.localScale
            + (material != null ? " material=" + material.name : ""));
    }

    /// <summary>
    /// The object at the path "a/b/c" from a root object, inactive ones included; failing that, the
    /// first object whose path ends with it (active ones first, then those under an active root).
    /// </summary>
    public static GameObject Find(string path)
    {
        // Rank 0 is active in the hierarchy, 1 is off but under an active root, and 2 is under an
        // inactive root. OrderBy is stable, so ties keep the engine's order.
        var all = EngineHost.GameObjects.OrderBy(g => g.activeInHierarchy ? 0 : g.transform.root.gameObject.activeSelf ? 1 : 2).ToList();
        // An exact full path wins. Otherwise a suffix match with a leading "/" is used, so
        // "Button" never matches ".../DoneButton", and a root is only found by its exact name.
        var found = all.FirstOrDefault(g => PathOf(g.transform) == path) ?? all.FirstOrDefault(g => PathOf(g.transform).EndsWith("/" + path));
        if (found == null)
        {
            Console.WriteLine("error: no object at " + path);
        }
        return found;
    }

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
}
