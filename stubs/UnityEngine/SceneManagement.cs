// Stands in for UnityEngine.SceneManagement: scenes the host registers, loaded at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name { get; internal set; }
    public int buildIndex { get; internal set; }
}

public static class SceneManager
{
    private static readonly List<string> names = new List<string>();
    private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
    private static readonly List<KeyValuePair<string, AsyncOperation>> pending = new List<KeyValuePair<string, AsyncOperation>>();
    private static Scene active = new Scene { buildIndex = -1 };

    // Host: registers a scene builder; the build index is the registration order.
    public static void RegisterScene(string name, Action build)
    {
        if (!names.Contains(name)) names.Add(name);
        builders[name] = build;
    }

    public static Scene GetActiveScene() => active;


    // The load happens at the start of the next frame.
    public static AsyncOperation LoadSceneAsync(string sceneName)
    {
        if (!builders.ContainsKey(sceneName))
        {
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            return null;
        }
        // The whole load finishes inside one frame's ProcessPending and progress jumps straight to
        // 1, whereas Unity raises progress gradually over several frames.
        var op = new AsyncOperation();
        pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
        return op;
    }

    internal static void ProcessPending()
    {
        foreach (var p in pending.ToList())
        {
            if (!p.Value.allowSceneActivation) { p.Value.progress = 0.9f; continue; }
            pending.Remove(p);
            foreach (GameObject go in FrameLoop.roots.ToList()) if (!go.keepOnLoad) go.DestroyNow();
            active = new Scene { name = p.Key, buildIndex = names.IndexOf(p.Key) };
            Time.timeSinceLevelLoad = 0f;
            FrameLoop.levelLoadedAt = FrameLoop.clock;
            FrameLoop.Build(builders[p.Key]);
            p.Value.progress = 1f;
            p.Value.isDone = true;
        }
    }

    internal static void Clear()
    {
        names.Clear(); builders.Clear(); pending.Clear();
        active = new Scene { buildIndex = -1 };
    }
}
