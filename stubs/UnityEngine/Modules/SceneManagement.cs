// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): scenes built by host-registered builders, and AsyncOperation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A scene load in progress: progress holds at 0.9 while allowSceneActivation is false.</summary>
    public class AsyncOperation
    {
        internal string scene;
        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>How a scene is loaded: only Single, replacing the open scene.</summary>
    public enum LoadSceneMode { Single }

    /// <summary>Loads scenes by name: a Single load, at the end of the frame, destroys every object not kept by DontDestroyOnLoad and runs the scene's builder.</summary>
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        static AsyncOperation pending;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { pending = Load(sceneName) ?? pending; }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            AsyncOperation op = Load(sceneName);
            if (op != null)
            {
                loading.Add(op);
            }
            return op;
        }

        static AsyncOperation Load(string name)
        {
            if (!builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            return new AsyncOperation { scene = name };
        }

        /// <summary>Frame start: async loads reach 0.9, and are activated once allowSceneActivation is true.</summary>
        internal static void FrameStarting()
        {
            foreach (AsyncOperation op in loading.ToList())
            {
                if (op.progress < 0.9f)
                {
                    op.progress = 0.9f;
                }
                else if (op.allowSceneActivation)
                {
                    loading.Remove(op);
                    pending = op;
                }
            }
        }

        /// <summary>Frame end (or the host's load): the old scene's objects are destroyed, then the pending scene is built.</summary>
        internal static void Switch()
        {
            if (pending != null)
            {
                AsyncOperation op = pending;
                pending = null;
                foreach (GameObject g in EngineHost.GameObjects.Where(g => g.transform.parent == null && !g.keepOnLoad))
                {
                    EngineHost.DestroyNow(g);
                }
                builders[op.scene]();
                op.progress = 1f;
                op.isDone = true;
            }
        }

        internal static void Clear()
        {
            loading.Clear();
            pending = null;
        }
    }
}
