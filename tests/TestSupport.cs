using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world with the scenes registered, the preferences cleared and
/// the log captured.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected EngineTest()
    {
        EngineHost.Reset();
        Program.RegisterScenes();
        EngineHost.SetScreen(1125, 2436);
        EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
        EngineHost.SetLanguage(SystemLanguage.English);
        PlayerPrefs.DeleteAll();
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        EngineHost.Reset();
    }

    /// <summary>Runs frames of the default step for the given seconds.</summary>
    protected static void Wait(float seconds)
    {
        EngineHost.Run(seconds);
    }

    protected static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }
}
