using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world with the scenes registered, the preferences and the story's
/// flags cleared and the log captured.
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
        CALLAVEL.GlobalVariables.IS_DEMO = false;
        CALLAVEL.GlobalVariables.HAS_FINISHED_CANOE = false;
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

    /// <summary>Runs the start's commands (wait, tap, drag, pinch, key, press, camera, surface, image).</summary>
    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
    }

    protected static GameObject Find(string path)
    {
        return Program.Find(path);
    }

    protected static bool Active(string path)
    {
        return Find(path).activeInHierarchy;
    }

    protected static string Text(string path)
    {
        return Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>The story scene from its launch to positioning.</summary>
    protected static void ReachPositioning()
    {
        EngineHost.LoadScene("Welcome");
        Do("wait 1", "press LoadingLayer/ButtonGetIt", "surface 0 0 0", "wait 3");
    }

    /// <summary>The story scene from its launch to the first screen of the story (step 1 for a returning user).</summary>
    protected static void ReachStory(bool returningUser = false)
    {
        if (returningUser)
        {
            PlayerPrefs.SetInt("has_completed_tutorial", 1);
        }
        ReachPositioning();
        Do("press PositioningLayer/ButtonOk", "wait 1");
    }

    protected static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }
}
