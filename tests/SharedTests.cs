/*
 * Exercises four shared systems in a running scene: the object registry and Toolbox lookups, the
 * iOS camera permission callback, the object shaker's motion and events, and the interval value
 * types. Components are created with Add, time is advanced with Wait, and log output is read
 * through log. The registry and Toolbox checks depend on the order in which components are added,
 * enabled and disabled. The Shaker helper builds one fully fixed configuration, so the motion
 * checks have known magnitudes and durations.
 */
using System;
using System.Collections.Generic;
using Assets.ALNOMEX.Systems;
using Assets.ALNOMEX.Systems.VisualEffects;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 23 to 25: the object shaker, the Toolbox and object registry, the iOS camera permission.
/// </summary>
public class SharedTests : EngineTest
{
    /// <summary>
    /// Target of the permission callback, which is addressed by GameObject name and method name as
    /// strings. The "Receiver" name given to Add and the method name CameraAnswer must therefore
    /// stay in step with the strings passed to the plugin.
    /// </summary>
    class PermissionReceiver : MonoBehaviour
    {
        /// <summary>
        /// Last status delivered; it stays null until a callback arrives, so an assert on it fails
        /// if no callback comes.
        /// </summary>
        public string answer;

        void CameraAnswer(string status)
        {
            answer = status;
        }
    }

    [Fact]
    public void ObjectRegistryKeepsTheFirstObjectUntilItUnregisters()
    {
        ObjectRegistryManager registry = Add<ObjectRegistryManager>("Registry");
        int registered = 0, unregistered = 0;
        registry.registeredObject.AddListener(() => registered++);
        registry.unregisteredObject.AddListener(() => unregistered++);

        RegistrableObject first = Add<RegistrableObject>("First");
        RegistrableObject second = Add<RegistrableObject>("Second");
        // The later object never became the main object, so its Disappear must neither clear
        // arMainObject nor raise unregisteredObject. registered stays at 1 because only the first
        // object's registration is counted.
        second.Disappear();
        Assert.Same(first, registry.arMainObject);
        Assert.Equal(1, registered);
        Assert.Equal(0, unregistered);

        first.Disappear();
        Assert.Null(registry.arMainObject);
        Assert.Equal(1, unregistered);
    }

    [Fact]
    public void ToolboxRegistersWhileEnabledAndKeepsOneComponentPerType()
    {
        ObjectRegistryManager registry = Add<ObjectRegistryManager>("Registry");
        ObjectRegistryManager another = Add<ObjectRegistryManager>("Another");
        // Both managers are enabled, yet the lookup returns the one added first; disabling the
        // other one then leaves the answer unchanged.
        Assert.Same(registry, Toolbox.Instance.GetToolboxComponent<ObjectRegistryManager>());
        another.enabled = false;
        Assert.Same(registry, Toolbox.Instance.GetToolboxComponent<ObjectRegistryManager>());

        // Once the registered one is disabled, the lookup gives null and logs the "not registered"
        // message, although the other instance still exists, disabled.
        registry.enabled = false;
        Assert.Null(Toolbox.Instance.GetToolboxComponent<ObjectRegistryManager>());
        Assert.Contains("is not registered in the toolbox", log.ToString());

        // Re-enabling registers the same component again, so enable and disable can be toggled
        // repeatedly.
        registry.enabled = true;
        Assert.Same(registry, Toolbox.Instance.GetToolboxComponent<ObjectRegistryManager>());
    }

    [Fact]
    public void ToolboxFindsAComponentWhoseTypeHasANamespace()
    {
        // Checks that a type declared inside a namespace is found just as a plain type is.
        GoogleARCore.ScanningState scanning = Add<GoogleARCore.ScanningState>("Scanning");
        Assert.Same(scanning, Toolbox.Instance.GetToolboxComponent<GoogleARCore.ScanningState>());
    }

    [Fact]
    public void CameraPermissionAnswersTheNamedObjectsCallback()
    {
        PermissionReceiver receiver = Add<PermissionReceiver>("Receiver");
        iOSCameraPermissionPlugin.authorizationStatus = "authorized";
        iOSCameraPermission.VerifyPermission("Receiver", "CameraAnswer");
        Assert.Equal("authorized", receiver.answer);

        iOSCameraPermissionPlugin.authorizationStatus = "denied";
        iOSCameraPermission.CheckAuthorizationStatus("Receiver", "CameraAnswer");
        Assert.Equal("denied", receiver.answer);
    }

    /// <summary>
    /// With Fixed intervals each GetValue returns min, so the position magnitude is 5 per axis, the
    /// rotation magnitude 10 per axis, and both last exactly duration seconds. One AnimationCurve
    /// object, a straight line from (0, 0) to (1, 1), is shared by position and rotation.
    /// </summary>
    static ALNOMEXObjectShakerBehavior Shaker(ShackeMode mode, float duration)
    {
        ALNOMEXObjectShakerBehavior shaker = Add<ALNOMEXObjectShakerBehavior>("Shaken");
        shaker.mode = mode;
        shaker.Position.magnitude.type = IntervalType.Fixed;
        shaker.Position.magnitude.min = new Vector3(5, 5, 5);
        shaker.Position.duration = new FloatInterval(duration, duration, IntervalType.Fixed);
        shaker.Position.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        shaker.Rotation.magnitude.type = IntervalType.Fixed;
        shaker.Rotation.magnitude.min = new Vector3(10, 10, 10);
        shaker.Rotation.duration = new FloatInterval(duration, duration, IntervalType.Fixed);
        shaker.Rotation.curve = shaker.Position.curve;
        return shaker;
    }

    [Fact]
    public void ShakerShakesThenRestsAndRaisesItsEvents()
    {
        ALNOMEXObjectShakerBehavior shaker = Shaker(ShackeMode.Both, 1f);
        List<string> events = new List<string>();
        shaker.ShakePositionBegin += (s, e) => events.Add("position begin");
        shaker.ShakeRotationBegin += (s, e) => events.Add("rotation begin");
        shaker.ShakeRotationFinished += (s, e) => events.Add("rotation finished");

        shaker.StartShake();
        Wait(0.3f);
        // At 0.3 s the object must have moved but stay within 0.867 of the origin. The rotation
        // check takes the absolute dot product because q and -q are the same rotation; a value
        // under 0.99999 means it has turned.
        Assert.NotEqual(Vector3.zero, shaker.transform.localPosition);
        Assert.True(shaker.transform.localPosition.magnitude <= 0.867f);
        Assert.True(Mathf.Abs(Quaternion.Dot(Quaternion.identity, shaker.transform.localRotation)) < 0.99999f);

        // By 1.5 s both one-second shakes are over and the position is back at zero. The event
        // list also fixes the order: position begin, then rotation begin, then rotation finished.
        Wait(1.2f);
        Assert.Equal(Vector3.zero, shaker.transform.localPosition);
        Assert.Equal(new[] { "position begin", "rotation begin", "rotation finished" }, events);
    }

    [Fact]
    public void StoppedShakeRaisesNoFinishedEvent()
    {
        ALNOMEXObjectShakerBehavior shaker = Shaker(ShackeMode.Position, 1f);
        int finished = 0;
        shaker.ShakePositionFinished += (s, e) => finished++;

        shaker.StartShake();
        Wait(0.2f);
        // A stopped shake raises no finished event, even after its full second has passed; the
        // following complete run raises it exactly once.
        shaker.StopShake();
        Wait(1.5f);
        Assert.Equal(0, finished);

        shaker.StartShake();
        Wait(1.5f);
        Assert.Equal(1, finished);
    }

    [Fact]
    public void IntervalsFollowTheirType()
    {
        // Fixed ignores max: (2, 9) always gives 2.
        FloatInterval fixedInterval = new FloatInterval(2f, 9f, IntervalType.Fixed);
        Assert.Equal(2f, fixedInterval.GetValue());

        // RangedFixed picks one value in [2, 9] on the first call and returns that same value on
        // every later call.
        FloatInterval rangedFixed = new FloatInterval(2f, 9f, IntervalType.RangedFixed);
        float first = rangedFixed.GetValue();
        Assert.InRange(first, 2f, 9f);
        for (int i = 0; i < 20; i++)
        {
            Assert.Equal(first, rangedFixed.GetValue());
        }

        // RangedRandom over ints includes both ends. In 200 draws from {1, 2, 3}, the chance of
        // missing some value is about 3 × (2/3)^200, roughly 2e-35, so the set comparison is
        // dependable.
        IntIntervalClass rangedRandom = new IntIntervalClass { type = IntervalType.RangedRandom, min = 1, max = 3 };
        HashSet<int> seen = new HashSet<int>();
        for (int i = 0; i < 200; i++)
        {
            seen.Add(rangedRandom.GetValue());
        }
        Assert.Equal(new HashSet<int> { 1, 2, 3 }, seen);
    }
}
